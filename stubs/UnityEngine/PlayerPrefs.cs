// Stand-in for the Unity engine's PlayerPrefs: held in memory, written to a file under
// Application.persistentDataPath on Save() and read from it on first use.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The file is read on the first access to Values rather than at startup, so setting a key
	/// before any read still keeps the saved keys already in the file.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				if (values == null) values = Load ();
				return values;
			}
		}

		/// <summary>Each line: key, type letter and value, tab-separated (values escaped).</summary>
		static Dictionary<string, object> Load ()
		{
			Dictionary<string, object> d = new Dictionary<string, object> ();
			if (!File.Exists (FilePath)) return d;
			foreach (string line in File.ReadAllLines (FilePath)) {
				string[] p = line.Split ('\t');
				if (p.Length != 3) continue;
				string key = Unescape (p [0]), v = Unescape (p [2]);
				if (p [1] == "i") d [key] = int.Parse (v, CultureInfo.InvariantCulture);
				else if (p [1] == "f") d [key] = float.Parse (v, CultureInfo.InvariantCulture);
				else d [key] = v;
			}
			return d;
		}

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r"); }

		static string Unescape (string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] != '\\' || i + 1 == s.Length) { b.Append (s [i]); continue; }
				char c = s [++i];
				b.Append (c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString ();
		}

		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> kv in Values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add (Escape (kv.Key) + "\t" + type + "\t" + Escape (System.Convert.ToString (kv.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines (FilePath, lines);
		}

		/// <summary>
		/// This member does not exist in Unity: with keepSaved it drops the in-memory values so the
		/// next access reloads the file; otherwise it clears them and deletes the file.
		/// </summary>
		internal static void Reset (bool keepSaved)
		{
			if (keepSaved) {
				values = null;
				return;
			}
			values = new Dictionary<string, object> ();
			if (File.Exists (FilePath)) File.Delete (FilePath);
		}

		public static void DeleteKey (string key) { Values.Remove (key); }

		public static void SetInt (string key, int value) { Values [key] = value; }
		public static void SetFloat (string key, float value) { Values [key] = value; }
		public static void SetString (string key, string value) { Values [key] = value; }

		public static int GetInt (string key) { return GetInt (key, 0); }
		public static float GetFloat (string key) { return GetFloat (key, 0f); }
		public static string GetString (string key) { return GetString (key, ""); }

		public static int GetInt (string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString (string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
