// Stand-in for the SmartFoxServer 2X client's entities (Sfs2X.Entities and Sfs2X.Entities.Data):
// the user and room the game reads, and the key/value object its commands carry.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
	public class User
	{
		public readonly string Name;

		public User (string name) { Name = name; }
	}

	public class Room
	{
		public readonly bool IsGame;

		public Room (bool isGame) { IsGame = isGame; }
	}
}

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		void PutUtfString (string key, string val);
		void PutBool (string key, bool val);
		void PutInt (string key, int val);
		void PutIntArray (string key, int[] val);
		void PutUtfStringArray (string key, string[] val);
		string GetUtfString (string key);
		bool GetBool (string key);
		int GetInt (string key);
		int[] GetIntArray (string key);
		string[] GetUtfStringArray (string key);
	}

	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, object> data = new Dictionary<string, object> ();

		public void PutUtfString (string key, string val) { data [key] = val; }
		public void PutBool (string key, bool val) { data [key] = val; }
		public void PutInt (string key, int val) { data [key] = val; }
		public void PutIntArray (string key, int[] val) { data [key] = val; }
		public void PutUtfStringArray (string key, string[] val) { data [key] = val; }
		public string GetUtfString (string key) { return (string)data [key]; }
		public bool GetBool (string key) { return (bool)data [key]; }
		public int GetInt (string key) { return (int)data [key]; }
		public int[] GetIntArray (string key) { return (int[])data [key]; }
		public string[] GetUtfStringArray (string key) { return (string[])data [key]; }
	}
}
