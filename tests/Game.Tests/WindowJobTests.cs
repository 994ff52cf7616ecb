/*
 * Drives the real menus through whole player flows: each fact starts from StartInCave, taps
 * buttons, advances the engine clock and then checks the player profile, PlayerPrefs and which
 * window each manager shows. Full menus live on the default WindowManager2 and dialogs on the
 * "Alerts" manager stacked over them, so the facts read dialogs from AlertWindows and menus from
 * Windows. Open waits for a window of the given type, and Engine.RunSeconds lets transitions and
 * timers finish before a check. Most facts end by requiring Engine.Exceptions to be empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>J4 unlocking a monkey, J5 customising, J6 buying an item, J9 the daily bonus and J13
/// remote alerts: from a trained start that ends in the Cave with MainMenu open, through
/// WindowManager2 and the real windows.</summary>
public class WindowJobTests : GameTest
{
	static WindowManager2 Windows { get { return WindowManager2.GetInstance (); } }
	static WindowManager2 AlertWindows { get { return WindowManager2.GetInstance ("Alerts"); } }
	/// <summary>
	/// Read afresh on each use, so a test sees whatever definition is current after a settings
	/// refresh, not a cached one.
	/// </summary>
	static GameSettingsDefinition Settings { get { return GameSettings.instance.definition; } }
	static PlayerProfile Profile { get { return PlayerProfile.GetInstance (); } }

	/// <summary>Out to the options and back, which opens MainMenu again.</summary>
	static MainMenu Reopen (MainMenu menu)
	{
		// The returned MainMenu may be a new object, so callers reassign their menu; tests use the
		// round trip to make MainMenu run its opening checks again.
		Tap (menu.optionsButton);
		Tap (Open<OptionsSmallMenu> (Windows).backButton);
		return Open<MainMenu> (Windows);
	}

	/// <summary>The CustomiseMenu row on show with that title.</summary>
	static CustomisableItemDisplay Row (string title)
	{
		// Matches titleMain or titleLocked, so locked rows are found too; && binds tighter than
		// ||, so each null check guards only its own comparison.
		foreach (CustomisableItemDisplay row in UnityEngine.Object.FindObjectsOfType (typeof(CustomisableItemDisplay)))
			if (row.titleMain != null && row.titleMain.text == title || row.titleLocked != null && row.titleLocked.text == title) return row;
		// Null means no such row is on show, which tests use to assert that a row is absent.
		return null;
	}

	static int Total ()
	{
		// Summing all three currencies lets a test check that a bonus was credited exactly once
		// without knowing which currency it came in.
		return Profile.coins.GetAmount () + Profile.gems.GetAmount () + Profile.energy.GetAmount ();
	}

	[Fact]
	public void UnlockPaysInTheCurrencyThatCoversThePriceAndStoresTheMonkey ()
	{
		MainMenu menu = StartInCave ();
		// Selects the next monkey, the one at index 1 that the later checks read.
		Tap (menu.rightSelectButton);
		Engine.RunSeconds (1);
		Tap (menu.unlockButton);
		ChoosePurchaseMenu choose = Open<ChoosePurchaseMenu> (AlertWindows);
		Assert.Equal ("UNLOCK CHIMP?", choose.bodyText.text);
		int coins = Profile.coins.GetAmount (), gems = Profile.gems.GetAmount ();
		int gemCost = Jungle.GetInstance ().allMonkeySettings [1].gemCost;
		// Precondition: coins fall short and gems suffice, so the coin path must fail and the gem
		// path must succeed.
		Assert.True (coins < Jungle.GetInstance ().allMonkeySettings [1].coinCost && gems >= gemCost);

		Tap (choose.coinButton);
		Tap (Open<AlertNotEnoughCoinsMenu> (AlertWindows).okButton);
		Engine.RunSeconds (1);
		Assert.Equal (coins, Profile.coins.GetAmount ());
		Assert.False (Profile.monkeys [1].isUnlocked);
		// The failed coin attempt leaves the choice dialog current so the player can pick again.
		Assert.Same (choose, AlertWindows.currentWindow);
		// Cancelled while the alert is still loading: the dialog closes once the alert is open.
		Tap (choose.coinButton);
		// A single step starts loading the alert without finishing it, so the cancel lands
		// mid-transition.
		Engine.Step ();
		Tap (choose.cancelButton);
		// UnityEngine.Object overloads ==, so the reference reads as null once the dialog has been
		// destroyed.
		Assert.True (Engine.RunUntil (() => choose == null, 300));
		AlertMenu alert = Assert.IsType<AlertNotEnoughCoinsMenu> (AlertWindows.currentWindow);
		Assert.Equal (WindowState.OPEN, alert.state);
		Tap (alert.okButton);
		Engine.RunSeconds (1);

		Tap (menu.unlockButton);
		choose = Open<ChoosePurchaseMenu> (AlertWindows);
		Tap (choose.gemButton);
		Engine.RunSeconds (1);
		Assert.Equal (gems - gemCost, Profile.gems.GetAmount ());
		// Built anew rather than taken from Profile, so it can only read as unlocked if the unlock
		// was stored.
		Assert.True (new MonkeyProfile (1, 4, 0).isUnlocked);
		Assert.Equal (WindowManagerState.EMPTY, AlertWindows.GetState ());
		Assert.True (menu.customiseButton.gameObject.active);
	}

	[Fact]
	public void DailyBonusKeepsTheStreakAndItsWindowCreditsItOnceADay ()
	{
		// Yesterday's UTC date, written in the invariant culture, together with a streak of 1
		// makes this start a consecutive day.
		PlayerPrefs.SetString ("lastDate", DateTime.UtcNow.Date.AddDays (-1).ToString (CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt ("curSeq", 1);
		MainMenu menu = StartInCave ();
		AlertDailyBonusMenu bonus = Open<AlertDailyBonusMenu> (AlertWindows);
		int amount = int.Parse (bonus.amountText.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("curSeq"));
		Assert.True (amount > 0);
		// Starting balances plus the bonus: the credit was applied once, on opening.
		Assert.Equal ((int)Settings.startCoins + (int)Settings.startGems1 + (int)Settings.startEnergy + amount, Total ());

		Tap (bonus.okButton);
		// Reopening runs MainMenu's checks again; no second bonus window may open and the totals
		// must not change.
		menu = Reopen (menu);
		Engine.RunSeconds (1);
		Assert.Null (AlertWindows.currentWindow);
		Assert.Equal (2, PlayerPrefs.GetInt ("curSeq"));
		Assert.Equal ((int)Settings.startCoins + (int)Settings.startGems1 + (int)Settings.startEnergy + amount, Total ());

		// A change of device language the same day gives no second bonus.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German formatting changes how dates print and parse; the stored date must still be
		// recognised as today.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			Reopen (menu);
			Engine.RunSeconds (1);
		} finally {
			// Restored in finally so a failure cannot leave other tests running under this
			// culture.
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Null (AlertWindows.currentWindow);
		Assert.Equal (2, PlayerPrefs.GetInt ("curSeq"));
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void RemoteAlertRunsItsButtonsActionAndThenLetsTheNextAlertShow ()
	{
		MainMenu menu = StartInCave ();
		// Waiting past timeBetweenAlerts makes an alert due; the reopen below gives MainMenu the
		// chance to show it.
		Engine.RunSeconds (Settings.timeBetweenAlerts + 1);
		int coins = Profile.coins.GetAmount ();

		menu = Reopen (menu);
		AlertMenu alert = Open<AlertMenu> (AlertWindows);
		Assert.Equal ("THANKS FOR PLAYING!\nHAVE 100 COINS ON US", alert.bodyText.text);
		// While one alert is showing, no other may be triggered.
		Assert.False (Alerts.CanTriggerAlerts ());

		Tap (alert.okButton);
		Engine.RunSeconds (Settings.timeBetweenAlerts + 1);
		// The button's action credited the coins, and once the wait has passed the gate is open
		// again.
		Assert.Equal (coins + 100, Profile.coins.GetAmount ());
		Assert.Null (AlertWindows.currentWindow);
		Assert.True (Alerts.CanTriggerAlerts ());
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void OneButtonAlertShownAsANativeDialogRunsItsButtonsAction ()
	{
		MainMenu menu = StartInCave ();
		RefreshSettings ("\"Internal\"", "\"BlueBox\"");
		Engine.RunSeconds (Settings.timeBetweenAlerts + 1);
		int coins = Profile.coins.GetAmount ();

		Reopen (menu);
		Assert.False (Alerts.CanTriggerAlerts ());
		// No window is tapped here; the press arrives as the plugin's button-clicked event
		// carrying the button's label.
		EtceteraAndroidManager.alertButtonClickedEvent ("OK");
		Engine.RunSeconds (1);
		Assert.Equal (coins + 100, Profile.coins.GetAmount ());
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void NewPackIsLoadedOnRequestAndTheChosenOwnedOutfitIsWornAndSaved ()
	{
		MainMenu menu = StartInCave ();
		// The player owns the monkey's Ninja outfit; the settings now name version 2 of the
		// monkey's pack, in which the Ninja is called Samurai, and of the chimp's, whose sandals
		// the chimp wears.
		Profile.AddAvailableCustomisableItems (new List<CustomisableItem> { Jungle.GetInstance ().wardrobe.GetCustomiseableItemById (11) });
		Profile.monkeys [1].outfit.LoadData ("107");
		// Fixture files copied beside the test binaries.
		string files = Path.Combine (AppContext.BaseDirectory, "Resources", "Server");
		// Pack requests are answered from Packs/<name>.json with the query string stripped and
		// Ninja renamed Samurai; every other request gets GameSettings.json with the v values of
		// the c 0 and c 1 entries raised from 1 to 2.
		WWW.RegisterServer (SettingsServer.Host, request => new WWW.Response { text = request.url.Contains ("/packs/")
			? File.ReadAllText (Path.Combine (files, "Packs", Path.GetFileNameWithoutExtension (request.url.Split ('?') [0]) + ".json")).Replace ("\"Ninja\"", "\"Samurai\"")
			: File.ReadAllText (Path.Combine (files, "GameSettings.json")).Replace ("\"c\": 0, \"v\": 1", "\"c\": 0, \"v\": 2").Replace ("\"c\": 1, \"v\": 1", "\"c\": 1, \"v\": 2") });
		GameSettings.instance.RefreshGameSettings (); // as MainMenu does when they are stale
		AlertMenu ask = Open<AlertMenu> (AlertWindows);
		Assert.Equal ("Download new monkey outfits?", ask.bodyText.text);
		Tap (ask.yesButton);
		AlertMenu done = Open<AlertMenu> (AlertWindows);
		Assert.Equal ("Outfits updated!", done.bodyText.text);
		Tap (done.okButton);
		// The chimp's outfit was reloaded from its new pack and flagged so the shown monkey picks
		// up the change.
		Assert.Equal ("Sandals", Profile.monkeys [1].outfit.feetItems [0].name);
		Assert.True (Profile.monkeys [1].isNeedingRefresh);

		Tap (menu.customiseButton);
		CustomiseMenu customise = Open<CustomiseMenu> (Windows);
		// The owned item shows unlocked under its new name, while one that is not owned keeps its
		// padlock.
		Assert.True (Row ("PIRATE").padlock != null && Row ("SAMURAI").padlock == null);
		Assert.Null (Row ("NINJA"));
		// Switching tabs replaces the rows: animation rows appear and clothing rows go.
		Tap (customise.animationsTabButton.inputElement);
		Assert.NotNull (Row ("DANCE"));
		Assert.Null (Row ("PIRATE"));
		Tap (customise.clothingTabButton.inputElement);
		Tap (Row ("SAMURAI").inputButton);
		Engine.RunSeconds (1);
		Outfit worn = Cave.GetInstance ().GetCurrentMonkey ().mainOutfit;
		Assert.Equal ("Ninja Suit", worn.torsoItems [0].name);
		// The worn outfit matches the saved data for monkey 0, so choosing it also stored it.
		Assert.Equal (worn.GetData (), new MonkeyProfile (0, 3, 0).outfit.GetData ());
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void CustomiseOpensAndSwitchesTabsForAMonkeyWithOutfitsButNoVictoryAnimations ()
	{
		MainMenu menu = StartInCave ();
		// Empties the victory animations, so the animations tab has no rows to show.
		Jungle.GetInstance ().wardrobe.animationItems.Clear ();
		Tap (menu.customiseButton);
		CustomiseMenu customise = Open<CustomiseMenu> (Windows);
		Tap (customise.animationsTabButton.inputElement);
		Assert.Null (Row ("PIRATE"));
		// With no rows, the tab offers a download instead.
		Assert.True (customise.downloadNowButton.gameObject.active);
		Tap (customise.clothingTabButton.inputElement);
		Assert.NotNull (Row ("PIRATE"));
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void LockedItemIsBoughtOnceAtTheSettingsPriceAndShortOfCoinsNothingIsSpent ()
	{
		MainMenu menu = StartInCave ();
		// Unlocked directly to skip the purchase flow tested above.
		Profile.monkeys [1].Unlock ();
		Tap (menu.rightSelectButton);
		Engine.RunSeconds (1);
		Tap (menu.customiseButton);
		Open<CustomiseMenu> (Windows);
		int coins = Profile.coins.GetAmount (), gems = Profile.gems.GetAmount ();
		Tap (Row ("NINJA").inputButton);
		PurchaseItemMenu purchase = Open<PurchaseItemMenu> (Windows);
		// Precondition: the first buy option costs more coins than the player has.
		Assert.True (purchase.buyButton1.cost.val > coins);
		Tap (purchase.buyButton1.inputElement);
		Tap (Open<AlertNotEnoughCoinsMenu> (AlertWindows).okButton);
		Engine.RunSeconds (1);
		Assert.Equal (coins, Profile.coins.GetAmount ());

		Tap (purchase.backButton);
		Open<CustomiseMenu> (Windows);
		// The settings' itemCosts override the pack's 300 coins.
		Assert.Equal ("200", Row ("PIRATE").coinPrice.text);
		Tap (Row ("PIRATE").inputButton);
		purchase = Open<PurchaseItemMenu> (Windows);
		Tap (purchase.buyButton.inputElement);
		ConfirmPurchaseMenu confirm = Open<ConfirmPurchaseMenu> (AlertWindows);
		// The back key does not leave the item behind its confirmation.
		Input.Hold (KeyCode.Escape, true);
		Engine.RunSeconds (1);
		Input.Hold (KeyCode.Escape, false);
		// The purchase menu is still current, with the confirmation dialog above it.
		Assert.Same (purchase, Windows.currentWindow);
		Tap (confirm.yesButton);
		Engine.RunSeconds (1);
		Assert.Equal (coins - 200, Profile.coins.GetAmount ());
		Assert.Equal (gems, Profile.gems.GetAmount ());
		// Exactly one item is recorded as owned, and only coins were charged.
		Assert.Equal (new List<int> { 110 }, Profile.availableCustomisableItemIds);
		Assert.False (Jungle.GetInstance ().wardrobe.GetCustomiseableItemById (110).isLocked);
		Assert.True (purchase.purchasedLabel.gameObject.active);
		Assert.Empty (Engine.Exceptions);
	}
}
