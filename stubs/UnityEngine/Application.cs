// Stand-in for the Unity engine: Application, Time, Screen, Input (no device: nothing is
// pressed but the keys a test holds; the host hands taps to the game directly, and typed keys
// through inputString), SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11, NaCl }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English = 10 }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public enum KeyCode { None, Tab = 9, Escape = 27 }

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static partial class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string persistentDataPath {
			get {
				string path = Path.Combine (AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("Application.OpenURL: " + url);
		}

		/// <summary>As Unity quits: OnApplicationQuit to every object, PlayerPrefs written to disk.</summary>
		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			Engine.Broadcast ("OnApplicationQuit", null);
			PlayerPrefs.Save ();
		}
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float realtimeSinceStartup { get { return Engine.realtime; } }
		public static int frameCount { get { return Engine.frameCount; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } set {} }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch (int index) { throw new IndexOutOfRangeException ("no touch " + index); }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButtonDown (int button) { return false; }
		public static bool GetMouseButtonUp (int button) { return false; }
		public static bool GetKey (KeyCode key) { return held.ContainsKey (key); }
		/// <summary>Whether the key went down this frame: the first frame of its hold.</summary>
		public static bool GetKeyDown (KeyCode key) { int frame; return held.TryGetValue (key, out frame) && frame == Engine.frameCount; }
		public static bool GetKeyUp (KeyCode key) { return false; }
		/// <summary>Not Unity's: a test holds the key down from the next frame on, or lets it go.</summary>
		public static void Hold (KeyCode key, bool down)
		{
			if (!down) held.Remove (key);
			else if (!held.ContainsKey (key)) held [key] = Engine.frameCount;
		}
		static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int> ();
		static Input () { Engine.resetting += () => held.Clear (); }
		/// <summary>The keys typed this frame (the host sets them for one frame); they reach the open on-screen keyboard too.</summary>
		public static string inputString {
			get { return typed; }
			set { typed = value; if (TouchScreenKeyboard.open != null) TouchScreenKeyboard.open.text += value; }
		}
		static string typed = "";
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad }

	/// <summary>The on-screen keyboard: one is open at a time, so opening one is done with the last; typed keys reach its text.</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;
		public string text = "";
		public bool done;

		public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType)
		{
			if (open != null) open.done = true;
			return open = new TouchScreenKeyboard { text = text };
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in"; } }
		public static string deviceName { get { return "Stand-in"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString (); } }
	}

	public static class QualitySettings
	{
		static int level = 2;

		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { level = index; }
		public static int masterTextureLimit { get; set; }
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

		/// <summary>Layers are named on first use, from 8 up, as a project's settings would have.</summary>
		public static int NameToLayer (string layerName)
		{
			int i = names.IndexOf (layerName);
			if (i >= 0) return i;
			while (names.Count < 8) names.Add ("");
			names.Add (layerName);
			return names.Count - 1;
		}
	}
}
