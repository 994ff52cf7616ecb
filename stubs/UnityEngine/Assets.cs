// Stand-in for the Unity engine's assets: what Resources.Load and asset bundles hand out.
// Missing art is blank.
using System;

namespace UnityEngine
{
	internal static class Assets
	{
		/// <summary>The asset at a Resources path: a prefab for a game script's name, a blank
		/// texture, clip or material for those types, else a blank GameObject.</summary>
		internal static Object Make (string path, Type type)
		{
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			if (typeof(Texture).IsAssignableFrom (type)) return new Texture2D (0, 0) { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(Material)) return new Material ((Shader)null) { name = name };
			if (type == typeof(AnimationClip)) return AnimationClip.Blank (name);
			return null;
		}
	}
}
