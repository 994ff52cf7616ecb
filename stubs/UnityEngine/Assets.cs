// Stand-in for the Unity engine's assets: what Resources.Load and asset bundles hand out. A
// prefab is a placeholder (see Placeholders); missing art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Assets
	{
		static Dictionary<string, string> listed;

		/// <summary>The type src/Resources/Assets.json gives the path or a folder above it (e.g.
		/// {"MonkeySkins": "Texture2D"}): what the path holds when no type is asked for; else null.</summary>
		internal static Type Listed (string path)
		{
			if (listed == null) {
				string file = Path.Combine (AppContext.BaseDirectory, "Resources", "Assets.json");
				listed = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();
			}
			string type;
			for (string p = path; p != ""; p = p.Substring (0, Math.Max (p.LastIndexOf ('/'), 0)))
				if (listed.TryGetValue (p, out type)) return typeof(Object).Assembly.GetType ("UnityEngine." + type);
			return null;
		}

		/// <summary>The prefab at a Resources path: a GameObject carrying the game's script named by
		/// the last path segment, if any, and what src/Resources/<path>.json gives it.</summary>
		internal static GameObject Prefab (string path)
		{
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			Type script = Placeholders.GameType (name, typeof(MonoBehaviour), false);
			return Placeholders.Build (name, true, go => Placeholders.AddScript (go, script, path));
		}

		/// <summary>A blank asset of that type (texture, clip, material, mesh, sound...), or null
		/// for a type that is no asset.</summary>
		internal static Object Blank (string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom (type)) return null;
			if (type == typeof(AnimationClip)) return AnimationClip.Blank (name);
			Object asset;
			if (type.IsAssignableFrom (typeof(Texture2D))) asset = new Texture2D (0, 0);
			else if (type == typeof(Material)) asset = new Material ((Shader)null);
			else if (type.IsAbstract || type.GetConstructor (Type.EmptyTypes) == null) return null;
			else asset = (Object)Activator.CreateInstance (type);
			asset.name = name;
			return asset;
		}
	}
}
