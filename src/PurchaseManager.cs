/*
 * Wraps the Android in-app billing plugin behind static calls and events. Init creates one host
 * GameObject and stores its settings. The component's Start then creates the plugin's manager
 * object and starts a billing session, while OnEnable wires the plugin's callbacks to handlers
 * that re-raise them as this class's static events. currentlyPurchasing holds the one purchase in
 * flight and blocks PurchaseProduct until a success, failure, cancel or new session clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The script uses the IAB plugin for In-App-Purchasing and is used to manage
/// a player's purchase of in-game items.
/// </summary>
public class PurchaseManager : StaticScript
{	
	public static event Action<Purchase> OnProductPurchaseSuccess;
	public static event Action<Purchase> OnProductPurchaseFailed;
	public static event Action OnRestorePurchasesSuccess;
	public static event Action OnRestorePurchasesFailed;
	public static event Action OnProductListUpdated;
	public static event Action<JSONWrapper> OnProductReceipt;

	public static PurchaseManager instance;
	
	public static List<PurchaseProduct> products = null;
	/// <summary>
	/// The implicit string conversion makes this a Purchase with an empty id, and an empty id means
	/// no purchase is in flight.
	/// </summary>
	private static Purchase currentlyPurchasing = string.Empty;
	
	/// <summary>
	/// Set only by the plugin's billing-supported callback, so CanPurchase reports false until that
	/// check answers.
	/// </summary>
	private static bool canMakePayments = false;
	private string[] purchaseList = new string[0];
	private bool useReceiptVerification;
	private string androidPublicKey = string.Empty;
	
	public static void Init(string[] purchaseList)
	{
		Init(purchaseList, false);
	}

	public static void Init(string[] purchaseList, bool useReceiptVerification)
	{
		Init (purchaseList, useReceiptVerification, string.Empty);
	}

	public static void Init(string[] purchaseList, bool useReceiptVerification, string androidPublicKey)
	{		
		// Later Init calls return here and keep the settings of the first call.
		if (instance)
		{
			return;
		}
		
		// AddComponent runs Awake and OnEnable at once, but Start is deferred. The fields set
		// below are therefore in place before Start calls HandleNewSession and reads
		// androidPublicKey.
		instance = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();		

		Debug.Log("____Init - purchaseList:" + purchaseList.Length);
		
		instance.purchaseList = purchaseList;
		instance.useReceiptVerification = useReceiptVerification;
		instance.androidPublicKey = androidPublicKey;
	}
	
	public static bool CanPurchase()
	{
		return canMakePayments;
	}

	private void Start()
	{
		// The plugin's manager lives on its own unnamed GameObject, which is also given a
		// StaticScript.
		IABAndroidManager iab = new GameObject().AddComponent<IABAndroidManager>();
		iab.gameObject.AddComponent<StaticScript>();

		HandleNewSession();
	}
	
	private void OnEnable()
	{
		// Each subscription here has a matching removal in OnDisable, so a disabled manager
		// receives no plugin callbacks.
		SessionHandler.onNewSession += HandleNewSession;

		IABAndroidManager.purchaseSucceededEvent += HandleProductPurchaseSuccess;
		IABAndroidManager.billingSupportedEvent += HandleBillingSupportedCheck;
		// Failures and cancellations both go to HandlePurchaseCancelled, so both raise
		// OnProductPurchaseFailed.
		IABAndroidManager.purchaseFailedEvent += HandlePurchaseCancelled;
		IABAndroidManager.purchaseCancelledEvent += HandlePurchaseCancelled;
		IABAndroidManager.transactionRestoreFailedEvent += HandleRestoreTransactionsFailed;
		IABAndroidManager.transactionsRestoredEvent += HandleRestoreTransactionsSuccess;
	}

	private void HandleBillingSupportedCheck(bool success)
	{
		canMakePayments = success;
	}
	
	private void OnDisable()
	{
		SessionHandler.onNewSession -= HandleNewSession;
		
		IABAndroidManager.purchaseSucceededEvent -= HandleProductPurchaseSuccess;
		IABAndroidManager.billingSupportedEvent -= HandleBillingSupportedCheck;
		IABAndroidManager.purchaseFailedEvent -= HandlePurchaseCancelled;
		IABAndroidManager.purchaseCancelledEvent -= HandlePurchaseCancelled;
		IABAndroidManager.transactionRestoreFailedEvent -= HandleRestoreTransactionsFailed;
		IABAndroidManager.transactionsRestoredEvent -= HandleRestoreTransactionsSuccess;
	}
	
	/// <summary>
	/// Purchases the product with the specified identifier
	/// e.g. PurchaseManager.PurchaseProduct(product.identifier);
	/// </summary>
	/// <param name='type'>
	/// The purchase to make.
	/// </param>
	public static bool PurchaseProduct(Purchase type)
	{
		// Returns false without contacting the plugin while another purchase is pending. The new
		// request is not queued.
		if (!string.IsNullOrEmpty(currentlyPurchasing.id))
		{
			return false;
		}
		
		// Recorded before the plugin call so that the failure handler can report which product
		// failed.
		currentlyPurchasing = type;
		IABAndroid.purchaseProduct(type.id);
		return true;
	}
	
	private void HandlePurchaseCancelled(string error)
	{
		GeekLog.Log<PurchaseManager>("HandlePurchaseCancelled( " + error + " ) - " + currentlyPurchasing.id); 
			
		// The failure event carries the pending purchase. The plugin's error text only reaches the
		// log.
		RaisePurchaseFailedEvent (currentlyPurchasing);
		currentlyPurchasing = string.Empty;
	}

	private void HandleProductPurchaseSuccess (string product)
	{
		GeekLog.Log<PurchaseManager>("HandleProductPurchaseSuccess( " + product + " )");
		// A success builds a fresh Purchase from the plugin's product id, with no receipt, rather
		// than reusing currentlyPurchasing.
		FinalisePurchase(new Purchase(product));
	}

	private void HandleRestoreTransactionsSuccess()
	{
		if (OnRestorePurchasesSuccess != null)
		{
			OnRestorePurchasesSuccess();
		}
	}
	
	private void HandleRestoreTransactionsFailed(string reason)
	{
		// The reason string is not passed on, so subscribers only learn that the restore failed.
		if (OnRestorePurchasesFailed != null)
		{
			OnRestorePurchasesFailed();
		}
	}
	
	private void FinalisePurchase(Purchase product)
	{
		GeekLog.Log<PurchaseManager>("FinalisePurchase( " + product.ToString() + " )");

		RaisePurchaseSuccessEvent (product);			
		// The pending purchase is cleared only after the event, so a subscriber that calls
		// PurchaseProduct from inside its handler gets false.
		currentlyPurchasing = string.Empty;
		
		// Writes PlayerPrefs to disk after subscribers have reacted to the purchase.
		PlayerPrefs.Save();
	}

	public static void RestorePurchases()
	{
		IABAndroid.restoreTransactions();
	}
	
	/// <summary>
	/// Gets the product with the additional information such as localized title and price
	/// </summary>
	/// <returns>
	/// The product.
	/// </returns>
	/// <param name='identifier'>
	/// The product identifier;
	/// </param>
	public static PurchaseProduct GetProduct(string identifier)
	{
		// Returns null while the product list is unassigned.
		if (products == null)
		{
			return null;
		}
		
		// Linear search by exact identifier. If identifiers repeat, the first match wins.
		foreach (PurchaseProduct product in products)
		{
			if (product.identifier == identifier)
			{
				return product;
			}
		}
		
		return null;
	}
		
	private void RaisePurchaseSuccessEvent(Purchase iap)
	{
		if (OnProductPurchaseSuccess != null)
		{
			OnProductPurchaseSuccess(iap);
		}
	}
	
	private void RaisePurchaseFailedEvent(Purchase iap)
	{
		if (OnProductPurchaseFailed != null)
		{
			OnProductPurchaseFailed(iap);
		}
	}

	private void HandleNewSession()
	{
		GeekLog.Log<PurchaseManager>("HandleNewSession()");
		
		// Runs on Start and on every SessionHandler new-session event, re-initialising billing and
		// asking again whether it is supported. Any pending purchase is dropped without a failure
		// event.
		IABAndroid.init(androidPublicKey);		
		IABAndroid.startCheckBillingAvailableRequest();

		currentlyPurchasing = string.Empty;
	}
	
	private void OnApplicationQuit()
	{
		IABAndroid.stopBillingService();
	}
}
