/*
 * Grants the rewards for completed store purchases. On each PurchaseManager success event it finds
 * the IAP item whose product id matches, shows an award alert, adds energy or gems to the player
 * profile, sends an analytics record and saves PlayerPrefs. It is reached through a shared
 * instance from ResourceScriptManager and listens only while enabled.
 */
using UnityEngine;
using System;

public class PurchaseHandler : StaticScript
{
	public static PurchaseHandler instance
	{
		get { return ResourceScriptManager.GetInstance<PurchaseHandler> (Application.isPlaying); }
	}
	
	public void Init ()
	{
	}
	
	private void OnEnable ()
	{
		PurchaseManager.OnProductPurchaseSuccess += HandleProductPurchaseSuccess;
	}
	
	private void OnDisable ()
	{
		PurchaseManager.OnProductPurchaseSuccess -= HandleProductPurchaseSuccess;
	}
	
	private void HandleProductPurchaseSuccess (Purchase purchase)
	{
		// Every enum value is compared with the purchase id, so a purchase matching none of them
		// grants nothing but still reaches the save below.
		foreach (IAPManager.IAP type in Enum.GetValues(typeof(IAPManager.IAP))) {
			if (purchase.id == IAPManager.GetIAP(type)) {
				Debug.Log ("HandleProductPurchaseSuccess() - Purchased: " + type + " Gem Value: " + IAPManager.GetIAPAmount (type), this);
				RawplotItem rItem = new RawplotItem();
				if (type == IAPManager.IAP.INFINITE_ENERGY) {
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertAwardedInfEnergyMenu");
					PlayerPrefs.SetInt("hI", 1);
					PlayerProfile.GetInstance().energy.AddAmount(IAPManager.GetIAPAmount(type));
					// GetRawplotItem fills rItem through the ref argument and returns whether a
					// record with that name exists; tracking happens only then.
					if (GameSettings.instance.definition.GetRawplotItem(ref rItem, "GetEnergy_CompletePurchase")) {
						rItem.intParamOne = IAPManager.GetIAPAmount(type).ToString();
						Rawplot.Track(rItem);
					}
				} else if (type == IAPManager.IAP.MEDIUM_ENERGY || type == IAPManager.IAP.SMALL_ENERGY) {
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertAwardedMenu", new AlertAwardedMenuParams {type = DailyBonusType.ENERGY, rewardAmount = IAPManager.GetIAPAmount(type)});
					PlayerProfile.GetInstance().energy.AddAmount(IAPManager.GetIAPAmount(type));
					if (GameSettings.instance.definition.GetRawplotItem(ref rItem, "GetEnergy_CompletePurchase")) {
						rItem.intParamOne = IAPManager.GetIAPAmount(type).ToString();
						Rawplot.Track(rItem);
					}
				} else {
					// Every other matched item, the gem packs, credits gems instead of energy.
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertAwardedMenu", new AlertAwardedMenuParams {type = DailyBonusType.GEMS, rewardAmount = IAPManager.GetIAPAmount(type)});
					PlayerProfile.GetInstance().gems.AddAmount(IAPManager.GetIAPAmount(type));
					if (GameSettings.instance.definition.GetRawplotItem(ref rItem, "GetGems_CompletePurchase")) {
						rItem.intParamOne = IAPManager.GetIAPAmount(type).ToString();
						Rawplot.Track(rItem);
					}
				}
				
				
				
			}
		
		}
		PlayerPrefs.Save();
	}
}
