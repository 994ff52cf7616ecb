/*
 * Static front for the Prime31 Facebook plugin on Android: Init creates the plugin's manager and
 * one hidden wrapper object, whose enable and disable hooks subscribe and unsubscribe its session,
 * login and dialog handlers. A login or a new valid session leads to GetUserData, which requests
 * the user's own profile and friend list; the callbacks store the id, email, name and a sorted
 * friend list in static fields and raise OnUserDataUpdated or OnFacebookFriendsUpdated. Login
 * failure raises OnFacebookFailed, and dialog helpers fill plugin arguments from the game's
 * Facebook settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


public class FacebookWrapper : StaticScript
{
	public class Friend
	{
		public readonly string id;
		public readonly string name;
		
		public Friend(string id, string name)
		{
			this.id = id;
			// Keeps only ASCII letters, digits, space, dot and hyphen, so a name like Zoë O'Neil
			// becomes Zo ONeil.
			this.name = Regex.Replace(name, "[^0-9a-zA-Z .-]",string.Empty);
		}
		
		public override string ToString ()
		{
			return string.Format("[Friend id:{0} name:{1}]", id, name);
		}
	}

	private static FacebookWrapper instance = null;
	private static string _facebookID = null;
	private static string _facebookEmail = null;
	private static string _facebookName = null;
	public static List<Friend> friends = new List<Friend>();

	public static event Action OnUserDataUpdated;
	public static event Action OnFacebookFriendsUpdated;
	public static event Action OnFacebookFailed;

	public static string facebookID { get { return _facebookID; } }
	public static string facebookEmail { get { return _facebookEmail; } }
	public static string facebookName { get { return _facebookName; } }
	
	/// <summary>
	/// Friend ids followed by the user's own id, which is null until the profile request has
	/// answered.
	/// </summary>
	public static List<string> facebookIDList
	{ 
		get {
			List<string> returnValue = new List<string>();
			foreach(Friend friend in friends)
			{
				returnValue.Add(friend.id);
			}
			returnValue.Add(facebookID);
			return returnValue;
		}
	}

	public static FacebookDefinition settings
	{
		get
		{
			return GameSettings.instance.definition.GetFacebookDefinition();
		}
	}

	public static string facebookToken { get { return FacebookAndroid.getAccessToken(); } }

	public static void Init()
	{
		// The Unity object test treats a destroyed wrapper as missing, so Init builds a new
		// manager and wrapper in that case.
		if (!instance) {
			FacebookManager manager = new GameObject().AddComponent<FacebookManager>();
			GeekLog.Log(typeof(FacebookWrapper), "FacebookManager: " + manager);

			FacebookAndroid.init(GameSettings.instance.buildSettings.facebook.appID);
			instance = new GameObject("FacebookWrapper").AddComponent<FacebookWrapper>();
		}
	}

	public static bool IsFriend(string friendFacebookID)
	{
		// True only when the user's id is known and the given id is non-empty, appears in the
		// friend list and is not the user's own.
		return ((!string.IsNullOrEmpty(facebookID)) && 
				(!string.IsNullOrEmpty(friendFacebookID)) && 
		        (friends.Find(obj => obj.id == friendFacebookID) != null) && 
		        ((friendFacebookID != FacebookWrapper.facebookID)));
	}

	void Start()
	{
		GeekLog.Log(typeof(FacebookWrapper), this);
		GeekLog.Log(typeof(FacebookWrapper), "Registering with Facebook");

		// Covers a session that is already valid when the wrapper starts.
		HandleNewSession();
	}

	void OnEnable()
	{
		// The subscriptions here must stay mirrored in OnDisable, or a disabled wrapper would keep
		// receiving events.
		SessionHandler.Init();
		SessionHandler.onNewSession += HandleNewSession;

		FacebookManager.sessionInvalidatedEvent += HandleFacebookInvalidated;

		FacebookManager.loginSucceededEvent += HandleFacebookLogin;
		FacebookManager.loginFailedEvent += HandleFacebookLoginFail;

		FacebookManager.dialogCompletedEvent += HandleDialogCompletedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += HandleFacebookManagerDialogCompletedWithUrlEvent;
		FacebookManager.dialogDidNotCompleteEvent += HandleDialogDidNotCompleteEvent;
		FacebookManager.dialogFailedEvent += HandleFacebookManagerDialogFailedEvent;

		FacebookManager.accessTokenExtendedEvent += HandleFacebookManageraccessTokenExtendedEvent;
	}

	void HandleFacebookManageraccessTokenExtendedEvent (DateTime expiryDate)
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookManageraccessTokenExtendedEvent( " + expiryDate + " )");
	}

	void OnDisable()
	{
		SessionHandler.onNewSession -= HandleNewSession;

		FacebookManager.sessionInvalidatedEvent -= HandleFacebookInvalidated;

		FacebookManager.loginSucceededEvent -= HandleFacebookLogin;
		FacebookManager.loginFailedEvent -= HandleFacebookLoginFail;

		FacebookManager.dialogCompletedEvent -= HandleDialogCompletedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= HandleFacebookManagerDialogCompletedWithUrlEvent;
		FacebookManager.dialogDidNotCompleteEvent -= HandleDialogDidNotCompleteEvent;
		FacebookManager.dialogFailedEvent -= HandleFacebookManagerDialogFailedEvent;

		FacebookManager.accessTokenExtendedEvent -= HandleFacebookManageraccessTokenExtendedEvent;
	}

	void HandleFacebookManagerDialogFailedEvent (string error)
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookManagerDialogFailedEvent( " + error + " )");
	}

	void HandleDialogDidNotCompleteEvent ()
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleDialogDidNotCompleteEvent()");
	}

	void HandleFacebookManagerDialogCompletedWithUrlEvent (string url)
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookManagerDialogCompletedWithUrlEvent( " + url + " )");
	}

	void HandleDialogCompletedEvent ()
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleDialogCompletedEvent()");
	}

	void HandleFacebookLoginFail (string error)
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookLoginFail() - error: " + error);
		
		RaiseFailEvent();
	}

	static void HandleFacebookFriendsList(string error, object result)
	{
		// The plugin result is either a list of friend tables or a table whose list values hold
		// friend tables; both shapes are handled.
		ArrayList friendsData = result as ArrayList;
		Hashtable friendsHash = result as Hashtable;
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookFriendsList() - Friends: " + friendsData);
		// Cleared first so each response replaces the list; if the result has neither shape the
		// list stays empty yet the update event still fires.
		friends.Clear();
		
		if(friendsData != null)
		{
			for(int i = 0; i < friendsData.Count; i++)
			{
				// Each entry must be a table with string id and name, or the cast throws.
				Hashtable friendHash = (Hashtable)friendsData[i];
				Friend friend = new Friend((string)friendHash["id"], (string)friendHash["name"]);
				
				friends.Add(friend);
			}
		}
		else if(friendsHash != null)
		{
			foreach(DictionaryEntry item in friendsHash)
			{
				if(item.Value is Hashtable)
				{
					GeekLog.Log(typeof(FacebookWrapper),"START --- HashTable In HashTable" );
					GeekLog.Log(typeof(FacebookWrapper),"END --- HashTable In HashTable" );
				}
				else if(item.Value is ArrayList)
				{
					GeekLog.Log(typeof(FacebookWrapper),"START --- ArrayList In HashTable" );
					GeekLog.Log(typeof(FacebookWrapper),"END --- ArrayList In HashTable" );
					
					friendsData = (ArrayList)item.Value;
					GeekLog.Log(typeof(FacebookWrapper), "Friends: " + friendsData.Count);
					for(int i = 0; i < friendsData.Count; i++)
					{
						Hashtable friendHash = (Hashtable)friendsData[i];
						Friend friend = new Friend((string)friendHash["id"], (string)friendHash["name"]);
						
						friends.Add(friend);
					}	
				}
				else
				{
					GeekLog.Log(typeof(FacebookWrapper), "Something In HashTable");
				}
			}
		}
		// Sorted by the cleaned name, ignoring case.
		friends.Sort(
			delegate(Friend x, Friend y)
			{
				return String.Compare(x.name, y.name, true);
			}
		);
		 
		
		if (OnFacebookFriendsUpdated != null)
			OnFacebookFriendsUpdated ();
	}
	
	public static void ShowFriendRequestDialog()
	{
		ShowFriendRequestDialog(settings.requestText);
	}
	
	public static void ShowFriendRequestDialog(string message)
	{
		
		GeekLog.Log(typeof(FacebookWrapper), "ShowFriendRequestDialog( message:" + message + " )");

		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("message", message);

		// Opens the plugin's app-request dialog with the message as its only argument.
		FacebookAndroid.showDialog("apprequests",args);
	}

	public static void ShowWallPostDialog()
	{
		ShowWallPostDialog(null);
	}
	public static void ShowWallPostDialog(string userID)
	{
		ShowWallPostDialog(userID, settings.postToWallText);
	}

	public static void ShowWallPostDialog(string userID, string message)
	{
		GeekLog.Log(typeof(FacebookWrapper), "PostToWall( userID:" + userID + ", message:" + message + " )");

		Dictionary<string, string> args = new Dictionary<string, string>();
		// The recipient key is added only for a non-null id, so the parameterless overload sends
		// no recipient.
		if (userID != null)
			args.Add("to", userID);
		args.Add("link", settings.link);
		args.Add("name", settings.name);
		args.Add("caption", settings.caption);
		// The message goes in as the post description; link, name and caption come from settings.
		args.Add("description", message);



		FacebookAndroid.showDialog("feed",args);
	}

	static void RaiseFailEvent()
	{
		if (OnFacebookFailed != null)
			OnFacebookFailed();
	}

	static void RaiseUpdateEvent()
	{
		if (OnUserDataUpdated != null)
			OnUserDataUpdated();
	}
	
	void HandleFacebookLogin()
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookLogin()");
		
		GetUserData();
	}

	public override string ToString ()
	{
		return string.Format("[FacebookManager: facebookID={0}, facebookEmail={1}]", facebookID, facebookEmail);
	}

	static void HandleFacebookCustomRequest(string error, object result)
	{
		Hashtable dict = result as Hashtable;
		if (dict != null)
		{
			// Only keys present in the response overwrite stored values; a missing key keeps the
			// earlier value.
			if (dict.ContainsKey("id"))
				_facebookID = (string)dict["id"];
			if (dict.ContainsKey("email"))
			{
				_facebookEmail = (string)dict["email"];
				// Undoes an HTML-escaped at sign in the returned email.
				if (_facebookEmail != null)
					_facebookEmail = _facebookEmail.Replace("&#x0040;", "@");
			}
			if (dict.ContainsKey("name"))
				_facebookName = (string)dict["name"];
			// Raised whenever the result is a table, even if it carried none of the three keys.
			RaiseUpdateEvent();
		}
	}

	public static bool IsLoggedIn()
	{
		// Needs both a fetched profile id and a valid plugin session.
		return (facebookID != null && FacebookAndroid.isSessionValid());
	}
	
	public static void Logout()
	{
		FacebookAndroid.logout();
	}

	public static void Login()
	{
		// Init runs first so the manager and wrapper exist to receive the login result.
		FacebookWrapper.Init();
		FacebookAndroid.loginWithRequestedPermissions(new string[] { "email" });
	}

	void HandleFacebookInvalidated ()
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleFacebookInvalidated()", this);

	}

	private static float timeOfLastUpdate = 0.0f;

	private static void GetUserData()
	{
		GeekLog.Log(typeof(FacebookWrapper), "GetUserData() - "+ (Time.realtimeSinceStartup - timeOfLastUpdate));
		// Calls within one second of the last accepted call are dropped: with calls at 10.2 s and
		// 10.7 s only the first requests data, and since the stamp starts at 0 a call in the first
		// second after startup is dropped too.
		if (Time.realtimeSinceStartup - timeOfLastUpdate < 1f)
			return;

		timeOfLastUpdate = Time.realtimeSinceStartup;
		Facebook.instance.graphRequest("me", Prime31.HTTPVerb.GET, HandleFacebookCustomRequest);
		Facebook.instance.getFriends(HandleFacebookFriendsList);
	}

	public static void HandleNewSession()
	{
		GeekLog.Log(typeof(FacebookWrapper), "HandleNewSession()");
		if (FacebookAndroid.isSessionValid())
			GetUserData();
	}
}
