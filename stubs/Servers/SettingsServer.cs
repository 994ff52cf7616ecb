// Stand-in for the game's settings server and the host of its character packs, at the host of
// GameSettings.apiLocation. The settings POST (apiLocation + gameName) is answered with the
// settings data file shipped with the game (Resources/Server/GameSettings.json); a pack URL
// (allMonkeySettings[].url: packs/<platform>/<Name>.unity3d) with that character's pack
// (Resources/Server/Packs/<Name>.json), as the AssetBundle stand-in reads it.
using System;
using System.IO;

namespace Servers
{
	public static class SettingsServer
	{
		public const string Host = "settings.example";

		static string Data (string file)
		{
			return Path.Combine (AppContext.BaseDirectory, "Resources", "Server", file);
		}

		/// <summary>The body for the URL, or null where the server has nothing there.</summary>
		public static byte[] Answer (string url)
		{
			string path = new Uri (url).AbsolutePath;
			string file = path.StartsWith ("/packs/") ? Data (Path.Combine ("Packs", Path.GetFileNameWithoutExtension (path) + ".json")) : Data ("GameSettings.json");
			return File.Exists (file) ? File.ReadAllBytes (file) : null;
		}
	}
}
