/*
 * Checks start-up from InitLoadScene, loading and storing remote settings, and the Cave home
 * screen. The settings server answers in every test. Each test loads scenes or starts settings
 * requests, then runs engine frames until the expected object or value appears. It checks which
 * objects exist with FindObjectOfType, and reads the stored settings JSON from PlayerPrefs.
 */
using Servers;
using UnityEngine;
using Xunit;

/// <summary>J1 start-up, J2 remote settings, J3 the home screen, with the settings server
/// stand-in answering and frames run by the engine.</summary>
public class StartTests : GameTest
{
	public StartTests ()
	{
		// The base constructor runs first and resets the engine and statics, so this registration
		// is not wiped.
		SettingsServer.Register ();
	}

	static bool Opened<T> () where T : Object
	{
		return Object.FindObjectOfType (typeof(T)) != null;
	}

	[Fact]
	public void FirstStartLoadsThePacksAndEndsInTheTrainingGame ()
	{
		Application.LoadLevel ("InitLoadScene");
		Engine.Step ();
		Assert.True (Engine.RunUntil (Opened<GameScene>, 300));
		// InitLoadScene has been unloaded once the training game is up.
		Assert.False (Opened<InitLoadScene> ());
		Assert.Equal (GameMode.TRAINING, GameModeSettings.mode);
		// Each monkey type must end with three outfits in the wardrobe.
		foreach (MonkeyType monkey in System.Enum.GetValues (typeof(MonkeyType)))
			Assert.Equal (3, Jungle.GetInstance ().wardrobe.GetOutfits (monkey).Count);
	}

	[Fact]
	public void SettingsAreStoredAndParsedAndEveryAttemptIsAnnounced ()
	{
		int raised = 0;
		GameSettings.gameSettingsUpdated += () => raised++;
		GameSettings.Init ();
		Engine.Run (3);
		GameSettingsDefinition settings = GameSettings.instance.definition;
		string stored = PlayerPrefs.GetString ("GameSettings_RawSettingsJSON");
		// The first fetch raises gameSettingsUpdated once, and 200 starting coins are applied from
		// it.
		Assert.Equal (1, raised);
		Assert.Contains ("\"mpIP\": \"127.0.0.1\"", stored);
		Assert.Equal ("127.0.0.1", settings.mpIP);
		Assert.Equal (10000, settings.allMonkeySettings [4].coinCost);
		Assert.True (settings.allMonkeySettings [4].isNew);
		Assert.True (settings.rankLevels [settings.rankLevels.Length - 1].isFinalRank);
		Assert.Equal (200, PlayerProfile.GetInstance ().coins.GetAmount ());

		// A failed fetch still raises the event but keeps the stored JSON and the parsed values
		// from before.
		WWW.RegisterServer (SettingsServer.Host, request => new WWW.Response { error = "503 Service Unavailable" });
		GameSettings.instance.RefreshGameSettings ();
		Engine.Run (3);
		Assert.Equal (2, raised);
		Assert.Equal (stored, PlayerPrefs.GetString ("GameSettings_RawSettingsJSON"));
		Assert.Equal ("127.0.0.1", GameSettings.instance.definition.mpIP);

		// Settings with no ranks are stored and announced, and the next refresh still runs.
		WWW.RegisterServer (SettingsServer.Host, request => new WWW.Response { text = "{\"mpIP\": \"127.0.0.2\", \"rankLevels\": []}" });
		GameSettings.instance.RefreshGameSettings ();
		Engine.Run (3);
		GameSettings.instance.RefreshGameSettings ();
		Engine.Run (3);
		// 4 counts the first load, the failed refresh and both refreshes with no ranks.
		Assert.Equal (4, raised);
		Assert.Equal ("127.0.0.2", GameSettings.instance.definition.mpIP);
	}

	[Fact]
	public void TrainedStartEndsInTheCaveWhichPlacesTheProfilesMonkeysAndPlaysTheIntroOnce ()
	{
		MainMenu menu = StartInCave ();
		Assert.Equal (1, PlayerPrefs.GetInt ("doneCaveIntro"));
		Engine.RunSeconds (1);
		Assert.Equal ("5", menu.energyAmount.text);
		Assert.Equal ("MONKEY", menu.monkeyInfoPanel.titleLabel.text);

		PlayerProfile profile = PlayerProfile.GetInstance ();
		// Monkey 2 is unlocked and selected before the Cave reloads, so the Cave must place its
		// outfit, open its cage and title the panel with it.
		profile.monkeys [2].Unlock ();
		BMGameSettings.GetInstance ().UpdateCurrentSelectedMonkey (2);
		Application.LoadLevel ("Cave");
		Engine.Step ();
		Assert.True (Engine.RunUntil (Opened<MainMenu>, 30));
		Cave cave = Cave.GetInstance ();
		Assert.Same (profile.monkeys [2].outfit, cave.monkeyList [2].mainOutfit);
		// The cage of the unlocked monkey is hidden, and monkey 1, still locked, keeps its cage.
		Assert.False (cave.monkeyCageList [2].active);
		Assert.True (cave.monkeyCageList [1].active);
		Engine.RunSeconds (1);
		menu = (MainMenu)Object.FindObjectOfType (typeof(MainMenu));
		Assert.Equal ("BABOON", menu.monkeyInfoPanel.titleLabel.text);
	}
}
