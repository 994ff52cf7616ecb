// Stand-in for the game's settings server, which also hosts the character packs, at the host of
// GameSettings.apiLocation. The settings POST (apiLocation + gameName) is answered with the
// settings data file shipped with the game (Resources/Server/GameSettings.json); a pack URL
// (allMonkeySettings[].url, packs/<platform>/<Name>.unity3d) with that character's pack
// (Resources/Server/Packs/<Name>.json), in the form the AssetBundle stand-in reads.
using System;
using System.IO;
using UnityEngine;

namespace Servers
{
	public static class SettingsServer
	{
		public const string Host = "settings.example";

		public static void Register ()
		{
			WWW.RegisterServer (Host, Answer);
		}

		static WWW.Response Answer (WWW.Request request)
		{
			string path = new Uri (request.url).AbsolutePath;
			string file = path.StartsWith ("/packs/") ? Path.Combine ("Packs", Path.GetFileNameWithoutExtension (path) + ".json") : "GameSettings.json";
			file = Path.Combine (AppContext.BaseDirectory, "Resources", "Server", file);
			if (!File.Exists (file)) return new WWW.Response { error = "404 Not Found" };
			return new WWW.Response { bytes = File.ReadAllBytes (file) };
		}
	}
}
