// Stand-in for the Unity engine's WWW, WWWForm and AssetBundle.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string> ();

		public void AddField (string fieldName, string value) { fields [fieldName] = value; }
		public void AddField (string fieldName, int i) { AddField (fieldName, i.ToString ()); }
	}

	public class WWW
	{
		public readonly string url;
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public string error { get { return null; } }
		public bool isDone { get { return true; } }
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string> (); } }
		public float progress { get { return 1f; } }
		public AssetBundle assetBundle { get { return null; } }

		public WWW (string url) { this.url = url; }
		public WWW (string url, WWWForm form) { this.url = url; }

		public static WWW LoadFromCacheOrDownload (string url, int version) { return new WWW (url); }

		public static string EscapeURL (string s) { return System.Uri.EscapeDataString (s); }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;

		public bool Contains (string name) { return false; }
		public Object Load (string name) { return null; }
		public void Unload (bool unloadAllLoadedObjects) {}
	}
}
