// Stand-in for the Tapjoy offers plug-in for Android (TapjoyPluginAndroid): connecting succeeds, the
// offer wall shows nothing, so no points are earned, and points are answered from the stand-in's own
// balance, which stays 0. Results go back at the end of a frame by SendMessage to the callback
// handler object, as the plug-in's messages do.
using UnityEngine;

public static class TapjoyPluginAndroid
{
	static string handler = "";
	static int points;

	static TapjoyPluginAndroid()
	{
		Engine.resetting += () => {
			handler = "";
			points = 0;
		};
	}

	static void Send(string method, string message)
	{
		Engine.Later(() => {
			GameObject target = GameObject.Find(handler);
			if (target != null) target.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
		});
	}

	public static void EnableLogging(bool enable)
	{
	}

	public static void SetCallbackHandler(string handlerName)
	{
		handler = handlerName;
	}

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		Send("TapjoyConnectSuccess", string.Empty);
	}

	public static void SetUserID(string userId)
	{
	}

	public static void SetEarnedPointsNotifier()
	{
	}

	public static void ShowOffers()
	{
		Debug.Log("TapjoyPluginAndroid.ShowOffers()");
	}

	public static void ShowOffersWithCurrencyID(string currencyId, bool showCurrencySelector)
	{
		Debug.Log("TapjoyPluginAndroid.ShowOffersWithCurrencyID( " + currencyId + " )");
	}

	public static void GetTapPoints()
	{
		Send("TapPointsLoaded", points.ToString());
	}

	public static int QueryTapPoints()
	{
		return points;
	}

	public static void SpendTapPoints(int amount)
	{
		if (amount > points) {
			Send("TapPointsSpendError", "not enough points");
			return;
		}
		points -= amount;
		Send("TapPointsSpent", points.ToString());
	}

	public static void ActionComplete(string actionId)
	{
		Debug.Log("TapjoyPluginAndroid.ActionComplete( " + actionId + " )");
	}
}
