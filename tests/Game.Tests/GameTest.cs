using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Every test starts from an empty engine (no objects, no PlayerPrefs, time zero) and
/// the game's static state as a new process has it: singletons, event subscribers and caches.</summary>
public abstract class GameTest
{
	static List<KeyValuePair<FieldInfo, object>> statics;

	protected GameTest ()
	{
		Restart (false);
	}

	/// <summary>As a new process starts; keepSavedPrefs keeps the saved PlayerPrefs file, as a restart does.</summary>
	protected static void Restart (bool keepSavedPrefs)
	{
		Engine.Reset (keepSavedPrefs);
		if (statics == null) {
			statics = new List<KeyValuePair<FieldInfo, object>> ();
			foreach (Type t in typeof (Currency).Assembly.GetTypes ())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) statics.Add (new KeyValuePair<FieldInfo, object> (f, f.GetValue (null)));
		}
		foreach (KeyValuePair<FieldInfo, object> s in statics) {
			object v = s.Value;
			if (v is ICollection && !(v is Array)) {
				v.GetType ().GetMethod ("Clear", Type.EmptyTypes).Invoke (v, null);
				if (!s.Key.IsInitOnly) s.Key.SetValue (null, v);
			} else if (!s.Key.IsInitOnly) {
				s.Key.SetValue (null, v is Array ? ((Array)v).Clone () : v);
			}
		}
	}

	protected static void Tap (InputElement element)
	{
		IInput input = new MouseInput (0, null);
		element.OnNewInput (input);
		element.OnInputUp (input);
	}

	/// <summary>Waits until the window is open, then a frame more, as a player's tap comes later.</summary>
	protected static T Open<T> (WindowManager2 windows) where T : Window2
	{
		Assert.True (Engine.RunUntil (() => windows.currentWindow is T && windows.GetState () == WindowManagerState.IDLE, 300));
		Engine.Step ();
		return (T)windows.currentWindow;
	}

	/// <summary>A trained start, which ends in the Cave with MainMenu open.</summary>
	protected static MainMenu StartInCave ()
	{
		Servers.SettingsServer.Register ();
		PlayerPrefs.SetInt ("trainingComplete", 1);
		Application.LoadLevel ("InitLoadScene");
		Assert.True (Engine.RunUntil (() => UnityEngine.Object.FindObjectOfType (typeof(MainMenu)) != null, 600));
		return Open<MainMenu> (WindowManager2.GetInstance ());
	}

	/// <summary>The settings from the settings server, as at the start, and the scene loaded.</summary>
	protected static void LoadGame (GameMode mode)
	{
		Jungle.GetInstance ();
		Servers.SettingsServer.Register ();
		GameSettings.Init ();
		Assert.True (Engine.RunUntil (() => PlayerPrefs.GetString ("GameSettings_RawSettingsJSON") != "", 300));
		PlayerPrefs.SetInt ("hintsOn", 0);
		GameModeSettings.mode = mode;
		GameModeSettings.currentAILevel = Jungle.GetInstance ().aiLevels [0];
		Application.LoadLevel ("Game");
	}

	/// <summary>The settings server answers with its settings file, one text in it replaced, and the
	/// game refreshes its settings from it.</summary>
	protected static void RefreshSettings (string text, string replacement)
	{
		string settings = System.IO.File.ReadAllText (System.IO.Path.Combine (AppContext.BaseDirectory, "Resources", "Server", "GameSettings.json"));
		WWW.RegisterServer (Servers.SettingsServer.Host, request => new WWW.Response { text = settings.Replace (text, replacement) });
		GameSettings.instance.RefreshGameSettings ();
	}

	/// <summary>The board's tiles lit for the local player to jump to.</summary>
	protected static List<Tile> LitTiles (Arena arena)
	{
		List<Tile> lit = new List<Tile> ();
		foreach (Tile tile in arena.tiles)
			if (tile != null && tile.inputElement.enabled) lit.Add (tile);
		return lit;
	}
}
