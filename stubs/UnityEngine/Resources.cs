// Stand-in for the Unity engine's Resources: what the project's Resources folder would hold,
// built on first load (see Assets) and kept until Engine.Reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		public static Object Load (string path) { return Load (path, typeof(Object)); }

		/// <summary>The asset at the path, the same object each time: a prefab (Assets.Prefab) when
		/// a GameObject is asked for, or any object where Assets.Listed names no other type; else
		/// a blank asset of that type.</summary>
		public static Object Load (string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance == typeof(Object) ? Assets.Listed (path) ?? typeof(GameObject) : systemTypeInstance;
			Object asset;
			if (!loaded.TryGetValue (path + "|" + type.Name, out asset)) {
				asset = type == typeof(GameObject) ? Assets.Prefab (path) : Assets.Blank (path.Substring (path.LastIndexOf ('/') + 1), type);
				loaded [path + "|" + type.Name] = asset;
			}
			return asset;
		}

		public static Object[] FindObjectsOfTypeAll (Type type)
		{
			List<Object> list = new List<Object> ();
			foreach (Object o in loaded.Values) if (type.IsInstanceOfType (o)) list.Add (o);
			Object[] typed = (Object[])Array.CreateInstance (type, list.Count);
			list.CopyTo (typed);
			return typed;
		}

		public static void UnloadAsset (Object assetToUnload) {}

		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { finished = true }; }

		internal static void Clear ()
		{
			foreach (Object o in loaded.Values) if (o is GameObject) Engine.DestroyNow (o); else if (o != null) o.destroyed = true;
			loaded.Clear ();
		}
	}
}
