// The start: does Unity's part and no more. It registers the server stand-ins, loads the first
// scene, runs frames, and hands the player's input to the game, one command a line on standard
// input: "tap NAME [N]" (a touch down and up on the (Nth) active InputElement whose GameObject is
// NAME, or "parent/child"), "type TEXT" (the keys TEXT for one frame), "wait SECONDS" (that much
// game time), "show" (the active text meshes: the screen), "quit".
using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
	static void Main ()
	{
		Servers.SettingsServer.Register ();
		Servers.AccountServer.Register ();
		Servers.OffersServer.Register ();

		Application.LoadLevel ("InitLoadScene");
		Engine.Step ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (new char[] { ' ' }, 2);
			string arg = words.Length > 1 ? words [1].Trim () : "";
			switch (words [0]) {
			case "tap":
				Tap (arg);
				break;
			case "type":
				Input.inputString = arg;
				Engine.Step ();
				Input.inputString = "";
				break;
			case "wait":
				Engine.RunSeconds (float.Parse (arg, CultureInfo.InvariantCulture));
				break;
			case "show":
				foreach (tk2dTextMesh mesh in Object.FindObjectsOfType (typeof(tk2dTextMesh)))
					if (mesh.committedText != "") Console.WriteLine ("[" + mesh.name + "] " + mesh.committedText.Replace ("\n", " / "));
				break;
			case "quit":
				Application.Quit ();
				return;
			case "":
				break;
			default:
				Console.WriteLine ("? tap NAME [N] | type TEXT | wait SECONDS | show | quit");
				break;
			}
		}
		Engine.RunSeconds (5f);
		Application.Quit ();
	}

	/// <summary>"NAME" or "NAME N": the Nth (from 1) of the active elements so named, in the
	/// order they were made (list rows and board tiles share a name); NAME may be "parent/child".</summary>
	static void Tap (string arg)
	{
		string[] words = arg.Split (' ');
		string[] path = words [0].Split ('/');
		int skip = words.Length > 1 ? int.Parse (words [1]) - 1 : 0;
		foreach (InputElement element in Object.FindObjectsOfType (typeof(InputElement)))
			if (Named (element.transform, path) && element.enabled && skip-- == 0) {
				IInput input = new MouseInput (0, null);
				element.OnNewInput (input);
				element.OnInputUp (input);
				Engine.Step ();
				return;
			}
		Console.WriteLine ("no active " + arg);
	}

	/// <summary>Whether the object is named the path's last part, its parent the one before, and so on.</summary>
	static bool Named (Transform t, string[] path)
	{
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != path [i]) return false;
		return true;
	}
}
