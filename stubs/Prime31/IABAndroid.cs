// Stand-in for Prime31's Android in-app billing plug-in (IABAndroid, IABAndroidManager): billing is
// reported supported, but no payment can be taken, so a purchase request ends in the failed event,
// unless a test's own call (CompleteNextPurchase) completes it. Results arrive at the end of a frame,
// as the plug-in's messages arrive after the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	static bool completeNext;
	static readonly List<string> completed = new List<string>();

	static IABAndroid()
	{
		Engine.resetting += () => {
			completeNext = false;
			completed.Clear();
		};
	}

	/// <summary>For tests only: the next purchase request is completed as if paid.</summary>
	public static void CompleteNextPurchase()
	{
		completeNext = true;
	}

	public static void init(string publicKey)
	{
		Debug.Log("IABAndroid.init");
	}

	public static void startCheckBillingAvailableRequest()
	{
		Engine.Later(() => IABAndroidManager.Raise(IABAndroidManager.billingSupportedEvent, true));
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid.purchaseProduct( " + productId + " )");
		if (completeNext) {
			completeNext = false;
			completed.Add(productId);
			Engine.Later(() => IABAndroidManager.Raise(IABAndroidManager.purchaseSucceededEvent, productId));
		} else {
			Engine.Later(() => IABAndroidManager.Raise(IABAndroidManager.purchaseFailedEvent, "no payment was taken"));
		}
	}

	/// <summary>Reports each purchase completed so far, then that the restore is done.</summary>
	public static void restoreTransactions()
	{
		string[] owned = completed.ToArray();
		Engine.Later(() => {
			foreach (string productId in owned) IABAndroidManager.Raise(IABAndroidManager.purchaseSucceededEvent, productId);
			if (IABAndroidManager.transactionsRestoredEvent != null) IABAndroidManager.transactionsRestoredEvent();
		});
	}

	public static void stopBillingService()
	{
	}
}

public class IABAndroidManager : MonoBehaviour
{
	public static Action<bool> billingSupportedEvent;
	public static Action<string> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<string> purchaseCancelledEvent;
	public static Action<string> transactionRestoreFailedEvent;
	public static Action transactionsRestoredEvent;

	internal static void Raise<T>(Action<T> handler, T value)
	{
		if (handler != null) handler(value);
	}
}
