// Stand-in for Prime31's Android Etcetera plug-in (EtceteraAndroid, EtceteraAndroidManager): native
// alerts and web views are logged and recorded (Alerts, WebViews) and nothing is shown, so no alert
// button is ever clicked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static readonly List<string> Alerts = new List<string>();
	public static readonly List<string> WebViews = new List<string>();

	static EtceteraAndroid()
	{
		Engine.resetting += () => {
			Alerts.Clear();
			WebViews.Clear();
		};
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("EtceteraAndroid.showAlert( " + title + ", " + message + ", " + positiveButton + ", " + negativeButton + " )");
		Alerts.Add(title);
	}

	public static void showWebView(string title, string url)
	{
		Debug.Log("EtceteraAndroid.showWebView( " + title + ", " + url + " )");
		WebViews.Add(url);
	}
}

public class EtceteraAndroidManager : MonoBehaviour
{
	public static Action<string> alertButtonClickedEvent;
}
