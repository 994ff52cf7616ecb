// Stand-in for the Unity engine's level loading. There are no scene files: the scene named N is a
// placeholder, one root GameObject named N carrying the game's script N (else N + "Scene"), built
// like a prefab (see Placeholders, src/Resources/N.json); no such script, an empty scene. A load
// happens at the end of the frame (an async one, as in Unity, of the next frame); a non-additive one first destroys every object not kept by
// DontDestroyOnLoad and ends with OnLevelWasLoaded (the level's index: scenes are numbered in the
// order they are first loaded).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Application
	{
		internal static readonly List<string> levels = new List<string> ();

		public static void LoadLevel (string name) { Load (name, false); }

		public static AsyncOperation LoadLevelAsync (string name) { return Load (name, false, true); }

		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return Load (name, true, true); }

		static AsyncOperation Load (string name, bool additive, bool async = false)
		{
			AsyncOperation op = new AsyncOperation ();
			Action load = () => {
				if (!additive)
					foreach (GameObject go in Engine.Live ())
						if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) Engine.DestroyNow (go);
				Type script = Placeholders.GameType (name, typeof(MonoBehaviour), false) ?? Placeholders.GameType (name + "Scene", typeof(MonoBehaviour), false);
				if (script != null) Placeholders.Build (name, false, go => Placeholders.AddScript (go, script, name));
				op.finished = true;
				if (!levels.Contains (name)) levels.Add (name);
				if (!additive) Engine.Broadcast ("OnLevelWasLoaded", levels.IndexOf (name));
			};
			Engine.Later (async ? () => Engine.Later (load) : load);
			return op;
		}
	}
}
