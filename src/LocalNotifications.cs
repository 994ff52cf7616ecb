/*
 * Keeps one LocalNotifications component alive on its own GameObject, created by the first Init
 * call, and offers static calls to add notifications by id, with an optional payload, and to
 * remove them.
 */
using System;
using UnityEngine;

public class LocalNotifications : StaticScript
{
	private static LocalNotifications instance;

	public static event Action<string, JSONWrapper> OnNotification;

	public static void Init()
	{
		// Repeated Init calls return here, so only one host object is ever created.
		if (instance != null) return;

		instance = new GameObject("LocalNotifications").AddComponent<LocalNotifications>();
	}

	void Update()
	{
	}

	public static void AddNotification(string id, string message, DateTime time)
	{
		AddNotification(id, message, time, null);
	}

	public static void AddNotification(string id, string message, DateTime time, JSONWrapper payload)
	{
	}

	public static void Remove(string id)
	{
	}
}
