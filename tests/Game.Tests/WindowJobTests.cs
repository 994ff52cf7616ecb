using System;
using UnityEngine;
using Xunit;

/// <summary>J4 unlocking a monkey, J9 the daily bonus and J13 remote alerts: from a trained start
/// that ends in the Cave with MainMenu open, through WindowManager2 and the real windows.</summary>
public class WindowJobTests : GameTest
{
	static WindowManager2 Windows { get { return WindowManager2.GetInstance (); } }
	static WindowManager2 AlertWindows { get { return WindowManager2.GetInstance ("Alerts"); } }
	static GameSettingsDefinition Settings { get { return GameSettings.instance.definition; } }
	static PlayerProfile Profile { get { return PlayerProfile.GetInstance (); } }

	/// <summary>Out to the options and back, which opens MainMenu again.</summary>
	static MainMenu Reopen (MainMenu menu)
	{
		Tap (menu.optionsButton);
		Tap (Open<OptionsSmallMenu> (Windows).backButton);
		return Open<MainMenu> (Windows);
	}

	static int Total ()
	{
		return Profile.coins.GetAmount () + Profile.gems.GetAmount () + Profile.energy.GetAmount ();
	}

	[Fact]
	public void UnlockPaysInTheCurrencyThatCoversThePriceAndStoresTheMonkey ()
	{
		MainMenu menu = StartInCave ();
		Tap (menu.rightSelectButton);
		Engine.RunSeconds (1);
		Tap (menu.unlockButton);
		ChoosePurchaseMenu choose = Open<ChoosePurchaseMenu> (AlertWindows);
		Assert.Equal ("UNLOCK CHIMP?", choose.bodyText.text);
		int coins = Profile.coins.GetAmount (), gems = Profile.gems.GetAmount ();
		int gemCost = Jungle.GetInstance ().allMonkeySettings [1].gemCost;
		Assert.True (coins < Jungle.GetInstance ().allMonkeySettings [1].coinCost && gems >= gemCost);

		Tap (choose.coinButton);
		Tap (Open<AlertNotEnoughCoinsMenu> (AlertWindows).okButton);
		Engine.RunSeconds (1);
		Assert.Equal (coins, Profile.coins.GetAmount ());
		Assert.False (Profile.monkeys [1].isUnlocked);

		Tap (choose.gemButton);
		Engine.RunSeconds (1);
		Assert.Equal (gems - gemCost, Profile.gems.GetAmount ());
		Assert.True (new MonkeyProfile (1, 4, 0).isUnlocked);
		Assert.Equal (WindowManagerState.EMPTY, AlertWindows.GetState ());
		Assert.True (menu.customiseButton.gameObject.active);
	}

	[Fact]
	public void DailyBonusKeepsTheStreakAndItsWindowCreditsItOnceADay ()
	{
		PlayerPrefs.SetString ("lastDate", DateTime.UtcNow.Date.AddDays (-1).ToString ());
		PlayerPrefs.SetInt ("curSeq", 1);
		MainMenu menu = StartInCave ();
		AlertDailyBonusMenu bonus = Open<AlertDailyBonusMenu> (AlertWindows);
		int amount = int.Parse (bonus.amountText.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("curSeq"));
		Assert.True (amount > 0);
		Assert.Equal ((int)Settings.startCoins + (int)Settings.startGems1 + (int)Settings.startEnergy + amount, Total ());

		Tap (bonus.okButton);
		menu = Reopen (menu);
		Engine.RunSeconds (1);
		Assert.Null (AlertWindows.currentWindow);
		Assert.Equal (2, PlayerPrefs.GetInt ("curSeq"));
		Assert.Equal ((int)Settings.startCoins + (int)Settings.startGems1 + (int)Settings.startEnergy + amount, Total ());
	}

	[Fact]
	public void RemoteAlertRunsItsButtonsActionAndThenLetsTheNextAlertShow ()
	{
		MainMenu menu = StartInCave ();
		Engine.RunSeconds (Settings.timeBetweenAlerts + 1);
		// The impressions a PositionedAlert records before an alert with the default criteria shows.
		AlertGroupDefinition group = new AlertGroupDefinition ();
		Assert.True (Settings.GetAlert (ref group, "MainMenu"));
		for (int i = 0; i < Settings.defaultImpressionAlertCount; i++) group.Init ();
		int coins = Profile.coins.GetAmount ();

		menu = Reopen (menu);
		AlertMenu alert = Open<AlertMenu> (AlertWindows);
		Assert.Equal ("THANKS FOR PLAYING!\nHAVE 100 COINS ON US", alert.bodyText.text);
		Assert.False (Alerts.CanTriggerAlerts ());

		Tap (alert.okButton);
		Engine.RunSeconds (Settings.timeBetweenAlerts + 1);
		Assert.Equal (coins + 100, Profile.coins.GetAmount ());
		Assert.Null (AlertWindows.currentWindow);
		Assert.True (Alerts.CanTriggerAlerts ());
		Assert.Empty (Engine.Exceptions);
	}
}
