/*
 * Client identity kept across runs. The username and session key setters write to PlayerPrefs, and
 * the getters read back from PlayerPrefs, so the public underscore fields only mirror the last
 * value set in this run. guid comes from SessionHandler.
 */
using ZenroRa;
using UnityEngine;

namespace ZenroRa
{
	[System.Serializable]
	public class ClientDetails
	{
		public string _lastKnownUsername = null;
		public string _sessionKey = null;
		public string _guid = null;
		
		public ClientDetails()
		{
			PlayerPrefs.Save();
		}
		
		public string lastKnownUsername
		{
			// Returns an empty string when nothing has been stored yet.
			get{ return PlayerPrefs.GetString("DallenexUsername", string.Empty); }
			set{
				_lastKnownUsername = value;
				PlayerPrefs.SetString("DallenexUsername", value);
			}
		}
		
		public string sessionKey
		{
			get{ return PlayerPrefs.GetString("DallenexSession", string.Empty); }
			set{
					_sessionKey = value;
					PlayerPrefs.SetString("DallenexSession", value);
			}
		}
		
		public string guid{get { return SessionHandler.clientId; }}
	}
}
