// Stand-in for Prime31's Android Facebook plug-in (FacebookAndroid, FacebookManager, Facebook,
// Prime31.HTTPVerb): sign-in never succeeds, so login raises the failed event, the session is never
// valid and the graph answers every request with an error. Nothing is shown. Results arrive at the
// end of a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET }
}

public static class FacebookAndroid
{
	public static void init(string appId)
	{
		Debug.Log("FacebookAndroid.init( " + appId + " )");
	}

	public static bool isSessionValid()
	{
		return false;
	}

	public static string getAccessToken()
	{
		return string.Empty;
	}

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		Engine.Later(() => FacebookManager.Raise(FacebookManager.loginFailedEvent, "sign-in is not available"));
	}

	public static void logout()
	{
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

	public void graphRequest(string graphPath, Prime31.HTTPVerb httpMethod, Action<string, object> completionHandler)
	{
		Engine.Later(() => completionHandler("no session for " + graphPath, null));
	}

	public void getFriends(Action<string, object> completionHandler)
	{
		Engine.Later(() => completionHandler("no session", null));
	}
}
