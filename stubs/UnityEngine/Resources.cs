// Stand-in for the Unity engine's Resources: what the project's Resources folder would hold.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		public static Object Load (string path) { return Load (path, typeof(Object)); }

		public static Object Load (string path, Type systemTypeInstance)
		{
			Object asset;
			if (!loaded.TryGetValue (path + "|" + systemTypeInstance.Name, out asset)) {
				asset = Assets.Make (path, systemTypeInstance);
				loaded [path + "|" + systemTypeInstance.Name] = asset;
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
