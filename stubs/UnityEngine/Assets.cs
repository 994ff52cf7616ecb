// Stand-in for the Unity engine's assets: what Resources.Load and asset bundles hand out. A
// prefab is a placeholder (see Placeholders); missing art is blank.
using System;

namespace UnityEngine
{
	internal static class Assets
	{
		/// <summary>The prefab at a Resources path: a GameObject carrying the game's script named by
		/// the last path segment (with src/Resources/<path>.json written over it), else a blank one.</summary>
		internal static GameObject Prefab (string path)
		{
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			Type script = Placeholders.GameType (name, typeof(MonoBehaviour), false);
			return Placeholders.Build (name, true, go => {
				if (script != null) Placeholders.AddScript (go, script, path);
			});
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
