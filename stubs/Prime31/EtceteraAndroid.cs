// Stand-in for Prime31's Android Etcetera plug-in (EtceteraAndroid, EtceteraAndroidManager): native
// alerts and web views are logged and nothing is shown, so no alert button is ever clicked.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("EtceteraAndroid.showAlert( " + title + ", " + message + ", " + positiveButton + ", " + negativeButton + " )");
	}

	public static void showWebView(string title, string url)
	{
		Debug.Log("EtceteraAndroid.showWebView( " + title + ", " + url + " )");
	}
}

public class EtceteraAndroidManager : MonoBehaviour
{
	public static Action<string> alertButtonClickedEvent;
}
