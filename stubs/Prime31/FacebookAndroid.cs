// Stand-in for Prime31's Android Facebook plug-in (FacebookAndroid, FacebookManager, Facebook,
// Prime31.HTTPVerb): sign-in never succeeds, so login raises the failed event and the session is never
// valid, unless a test's own call (SetSignedInUser) gives a signed-in user; then login succeeds and the
// graph answers "me" with that user and an empty friend list. Nothing is shown. Results arrive at the
// end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET }
}

public static class FacebookAndroid
{
	internal static Hashtable user;
	static bool loggedIn;

	static FacebookAndroid()
	{
		Engine.resetting += () => {
			user = null;
			loggedIn = false;
		};
	}

	/// <summary>For tests only: the next login signs in as this user.</summary>
	public static void SetSignedInUser(string id, string name, string email)
	{
		user = new Hashtable { { "id", id }, { "name", name }, { "email", email } };
	}

	public static void init(string appId)
	{
		Debug.Log("FacebookAndroid.init( " + appId + " )");
	}

	public static bool isSessionValid()
	{
		return loggedIn;
	}

	public static string getAccessToken()
	{
		return loggedIn ? "token-" + user["id"] : string.Empty;
	}

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		loggedIn = user != null;
		Engine.Later(() => {
			if (!loggedIn) FacebookManager.Raise(FacebookManager.loginFailedEvent, "sign-in is not available");
			else if (FacebookManager.loginSucceededEvent != null) FacebookManager.loginSucceededEvent();
		});
	}

	public static void logout()
	{
		loggedIn = false;
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Debug.Log("FacebookAndroid.showDialog( " + dialogType + " )");
		Engine.Later(() => {
			if (FacebookManager.dialogDidNotCompleteEvent != null) FacebookManager.dialogDidNotCompleteEvent();
		});
	}
}

public class FacebookManager : MonoBehaviour
{
	public static Action sessionInvalidatedEvent;
	public static Action loginSucceededEvent;
	public static Action<string> loginFailedEvent;
	public static Action dialogCompletedEvent;
	public static Action<string> dialogCompletedWithUrlEvent;
	public static Action dialogDidNotCompleteEvent;
	public static Action<string> dialogFailedEvent;
	public static Action<DateTime> accessTokenExtendedEvent;

	internal static void Raise<T>(Action<T> handler, T value)
	{
		if (handler != null) handler(value);
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	/// <summary>Answers "me" with the signed-in user; anything else, or no session, with an error.</summary>
	public void graphRequest(string graphPath, Prime31.HTTPVerb httpMethod, Action<string, object> completionHandler)
	{
		bool me = FacebookAndroid.isSessionValid() && graphPath == "me";
		Hashtable answer = me ? new Hashtable(FacebookAndroid.user) : null;
		Engine.Later(() => completionHandler(me ? null : "no session for " + graphPath, answer));
	}

	public void getFriends(Action<string, object> completionHandler)
	{
		bool valid = FacebookAndroid.isSessionValid();
		Engine.Later(() => completionHandler(valid ? null : "no session", valid ? new Hashtable { { "data", new ArrayList() } } : null));
	}
}
