using System;
using UnityEngine;

public class Notifications : StaticScript
{
	public static event Action<string, JSONWrapper> OnNotification;
	public static event Action<string> OnNewToken;

	private static Notifications instance = null;
	// Used to store the device token
	private static DefaultedPlayerPrefString deviceToken = new DefaultedPlayerPrefString("deviceToken", string.Empty);

	/// <summary>
	/// Gets the token.
	/// </summary>
	/// <returns>
	/// The token.
	/// </returns>
	public static string GetToken()
	{
		// Holds an empty string until a token has been stored.
		return deviceToken;
	}

	/// <summary>
	/// Inits the controller, to be called when application starts.
	/// </summary>
	public static void Init()
	{
		// Init runs only once while an instance is alive.
		if(instance)
		{
			return;
		}
		instance = (new GameObject("Notifications")).AddComponent<Notifications>();
	}

	void OnDestroy()
	{
		// Clearing the reference lets a later Init create a fresh object after this one is
		// destroyed.
		instance = null;
	}
}
