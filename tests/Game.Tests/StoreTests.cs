/*
 * Drives the stores from MainMenu and checks that currency is only credited when paid or awarded.
 * IABAndroid decides whether the next purchase completes, and OffersServer awards energy while the
 * game is paused. Credits are shown in AlertAwardedMenu in the "Alerts" window manager.
 */
using UnityEngine;
using Xunit;

/// <summary>J11: the gem and energy stores from MainMenu, a purchase button against the billing
/// stand-in, and offer currency collected from the offers server.</summary>
public class StoreTests : GameTest
{
	static PlayerProfile Profile { get { return PlayerProfile.GetInstance (); } }
	static WindowManager2 Alerts { get { return WindowManager2.GetInstance ("Alerts"); } }

	[Fact]
	public void TheGemStoreCreditsAPurchaseOnlyOnceItIsPaid ()
	{
		Tap (StartInCave ().shopButton);
		GetGemsMenu store = Open<GetGemsMenu> (WindowManager2.GetInstance ());
		PurchaseButton small = store.buyButtons [0].GetComponent<PurchaseButton> ();
		Assert.True (small.gameObject.active);
		int gems = Profile.gems.GetAmount ();
		// No completed purchase is queued, so this tap must add no gems and open no alert.
		Tap (small.inputElement);
		Engine.RunSeconds (1);
		Assert.Equal (gems, Profile.gems.GetAmount ());
		Assert.Null (Alerts.currentWindow);

		// Only the purchase after this call completes, so the second tap credits 25 gems.
		IABAndroid.CompleteNextPurchase ();
		Tap (small.inputElement);
		Assert.Equal ("25", Open<AlertAwardedMenu> (Alerts).amountText.text);
		Assert.Equal (gems + 25, Profile.gems.GetAmount ());
		Tap (store.backButton);
		Open<MainMenu> (WindowManager2.GetInstance ());
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void OfferCurrencyEarnedFromTheEnergyStoreIsCreditedOnReturn ()
	{
		Servers.OffersServer offers = Servers.OffersServer.Register ();
		MainMenu menu = StartInCave ();
		// With no energy, multiplayer asks to buy energy instead of starting a match.
		Profile.energy.SetAmount (0, true);
		Tap (menu.multiplayerButton);
		Tap (Open<AlertNotEnoughEnergyMenu> (Alerts).yesButton);
		Tap (Open<GetEnergyMenu> (WindowManager2.GetInstance ()).freeButton);

		Engine.Broadcast ("OnApplicationPause", true);
		// The award is made while the game is paused, so it is only collected on resuming.
		offers.Award (3, PlayerPrefs.GetString ("userId"), 10, Profile.energy.tapjoyID);
		Engine.Broadcast ("OnApplicationPause", false);
		Assert.Equal ("10", Open<AlertAwardedMenu> (Alerts).amountText.text);
		Assert.Equal (10, Profile.energy.GetAmount ());
		Assert.Empty (Engine.Exceptions);
	}
}
