// Stand-in for Prime31's Android ChartBoost ads plug-in: logs each request and shows nothing.
using UnityEngine;

public static class ChartBoostAndroid
{
	public static void init(string appId, string appSignature)
	{
		Debug.Log("ChartBoostAndroid.init( " + appId + " )");
	}

	public static void showMoreApps()
	{
		Debug.Log("ChartBoostAndroid.showMoreApps()");
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("ChartBoostAndroid.showInterstitial( " + location + " )");
	}
}
