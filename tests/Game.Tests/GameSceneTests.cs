/*
 * Plays whole matches in the Game scene by tapping lit tiles, then checks the window that ends
 * each match and what the match left behind: rewards, experience, achievements, unlocked items and
 * Lite match limits. PlayToTheEnd drives each match, and a predicate chooses which lit tile to
 * jump to. Most tests set up through GameTest's LoadGame or StartInCave. The test of the server's
 * hot streak and the Lite test do not tap tiles and set GameServer.turns to 0 before starting.
 * Achievement alerts and other alerts are read from their own window managers, "AchievementAlerts"
 * and "Alerts".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Matches in the "Game" scene, played to their end with the local player's taps.</summary>
public class GameSceneTests : GameTest
{
	/// <summary>Each turn taps one of the tiles lit for the local player (the one pick likes, else
	/// the last), until a window opens.</summary>
	static Window2 PlayToTheEnd (Predicate<Tile> pick)
	{
		// One frame lets the loaded scene's objects appear before the GameScene and its arena are
		// looked up.
		Engine.Step ();
		Arena arena = ((GameScene)Object.FindObjectOfType (typeof(GameScene))).arena;
		bool tapped = false;
		// Frames run while the window manager is not IDLE, which holds while the match plays.
		// 20000 frames is the cap, and after it the current window is returned as it is, so the
		// caller's type check fails.
		for (int frame = 0; frame < 20000 && WindowManager2.GetInstance ().GetState () != WindowManagerState.IDLE; frame++) {
			List<Tile> lit = LitTiles (arena);
			// After a choice only the chosen tile stays lit.
			if (lit.Count <= 1) tapped = false;
			else if (!tapped) {
				// tapped stops a second tap in the same turn. It is cleared once the lit set
				// shrinks to one or none, so the next turn that lights several tiles gets a new
				// tap.
				tapped = true;
				// Find returns null when no lit tile matches, so the last lit tile is used. With t
				// => false, every turn jumps to the last lit tile.
				Tap ((lit.Find (pick) ?? lit [lit.Count - 1]).inputElement);
			}
			Engine.Step ();
		}
		Assert.Empty (Engine.Exceptions);
		return WindowManager2.GetInstance ().currentWindow;
	}

	[Fact]
	public void MatchAgainstTheAIEndsInGameOverWithThatLevelsRewardsAfterTheLevelUp ()
	{
		LoadGame (GameMode.LOCAL);
		MonkeyProfile monkey = BMGameSettings.GetInstance ().GetCurrentAvailableMonkey ();
		// With xp at 99, the match's experience reward crosses a level, so the level-up menu opens
		// before GameOverMenu. That is why it is tapped away first.
		monkey.xp = 99;
		int coins = PlayerProfile.GetInstance ().coins.GetAmount ();

		MonkeyLevelUpMenu levelUp = Assert.IsType<MonkeyLevelUpMenu> (PlayToTheEnd (t => false));
		Tap (levelUp.okButton);
		Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ().currentWindow is GameOverMenu, 300));
		// Two more seconds let the game-over rewards be credited before the coins are compared.
		Engine.RunSeconds (2f);

		int pos = GamePlayer.me.finalPosition;
		SingleReward reward = GameSettings.instance.definition.singleRewards [0];
		// finalPosition counts from 1, so pos - 1 picks the reward for that place. For example,
		// finishing 2nd expects amount2 more coins than before the match.
		Assert.Equal (new[] { reward.amount1, reward.amount2, reward.amount3, reward.amount4 } [pos - 1], PlayerProfile.GetInstance ().coins.GetAmount () - coins);
		Assert.Equal (99 + GameModeSettings.currentAILevel.xpRewards [pos - 1], monkey.xp);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void KillsInAMatchAreRecordedAndAlertedAtGameOver ()
	{
		LoadGame (GameMode.LOCAL);
		// Jumping for poison where there is some, the player finishes an opponent off in a battle-off.
		Assert.IsType<GameOverMenu> (PlayToTheEnd (t => t.bonus != null && t.bonus.type == BonusType.POISON));
		Assert.True (AchievementManager.GetInstance ().GetAchievement (AchievementType.FIRST_KILL).IsComplete ());
		// Achievement alerts open in their own "AchievementAlerts" window manager, not the main
		// one.
		Assert.Equal ("First Kill", Open<AchievementAlertMenu> (WindowManager2.GetInstance ("AchievementAlerts")).nameText.text);
	}

	[Fact]
	public void TrainingsAchievementAlertsUnlocksItsItemsAndShowsOnTheTrophyWallAfterARestart ()
	{
		Servers.SettingsServer.Register ();
		// No trainingComplete pref is set, so the start goes into the training match instead of
		// the Cave.
		Application.LoadLevel ("InitLoadScene");
		Assert.True (Engine.RunUntil (() => Object.FindObjectOfType (typeof(GameScene)) != null, 600));
		// The training board drops its lightning where a jump to (3, 2) lands.
		Assert.IsType<TrainingCompleteMenu> (PlayToTheEnd (t => t.GetPos ().x == 3 && t.GetPos ().y == 2));
		Assert.Equal (1, PlayerPrefs.GetInt ("trainingComplete", 0));
		AchievementAlertMenu alert = Open<AchievementAlertMenu> (WindowManager2.GetInstance ("AchievementAlerts"));
		Assert.Equal ("Training Done", alert.nameText.text);
		// The reward goes on top of the starting coins.
		Assert.Equal ((int)GameSettings.instance.definition.startCoins + 100, PlayerProfile.GetInstance ().coins.GetAmount ());
		// The monkey's "Trainee" outfit costs this achievement.
		Assert.Contains (12, PlayerProfile.GetInstance ().availableCustomisableItemIds);

		Application.Quit ();
		// Restart(true) keeps the saved PlayerPrefs file, so the trophy wall and the unlocked item
		// below can only come from what was saved before it.
		Restart (true);
		Tap (StartInCave ().achievementsButton);
		AchievementTrophy[] trophies = Open<AchievementsMenu> (WindowManager2.GetInstance ()).GetComponentsInChildren<AchievementTrophy> ();
		Material black = AchievementHolder.GetInstance ().blackMaterial;
		// Trophies are indexed by AchievementType. An earned trophy shows a material other than
		// the holder's black one, and an unearned one keeps black.
		Assert.NotSame (black, trophies [(int)AchievementType.TRAINING_COMPLETE].renderer.sharedMaterial);
		Assert.Same (black, trophies [(int)AchievementType.FIRST_WIN].renderer.sharedMaterial);
		Assert.Contains (12, PlayerProfile.GetInstance ().availableCustomisableItemIds);
		Tap (trophies [0].GetComponent<InputElement> ());
		Assert.Equal ("Training Done", Open<AchievementInfoMenu> (WindowManager2.GetInstance ("Alerts")).nameText.text);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void ThreeServerWinsInARowRecordTheFirstHotStreak ()
	{
		// With turns at 0, the game server's matches reach game over without any tile taps from
		// the test.
		Sfs2X.GameServer.turns = 0;
		Servers.AccountServer.Register ();
		MainMenu menu = StartInCave ();
		// The game server keeps streaks by name; a guest logs in under a new random name each match.
		ZenroRa.DallenexClientAPI.instance.Register ("ape", "pw", "ape@example.com");
		Engine.Run (5);
		Tap (menu.multiplayerButton);
		GameOverMenu over = null;
		for (int win = 1; win <= 3; win++) {
			// playAgain opens a new GameOverMenu after each match, so the wait asks for a window
			// other than the one just seen.
			Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ().currentWindow is GameOverMenu && WindowManager2.GetInstance ().currentWindow != over, 600));
			over = Open<GameOverMenu> (WindowManager2.GetInstance ());
			// Checked each round, so wins 1 and 2 must leave HOT_STREAK_1 incomplete and only win
			// 3 completes it.
			Assert.Equal (win == 3, AchievementManager.GetInstance ().GetAchievement (AchievementType.HOT_STREAK_1).IsComplete ());
			Tap (over.playAgainButton);
		}
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void LiteCaveOpensMainLiteMenuWhichAllowsADaysMultiplayerMatches ()
	{
		Sfs2X.GameServer.turns = 0;
		Jungle.GetInstance ().isLite = true;
		// Yesterday's matches were used up.
		PlayerPrefs.SetString ("mpDate", DateTime.UtcNow.Date.AddDays (-1).ToString ());
		// Zero left on a past date has to give a fresh day's count, not a refusal.
		PlayerPrefs.SetInt ("mpLeft", 0);
		Servers.SettingsServer.Register ();
		PlayerPrefs.SetInt ("trainingComplete", 1);
		Application.LoadLevel ("InitLoadScene");
		// Each round taps multiplayer and expects the stored count to drop by one. With a count of
		// 3, matches 1 to 3 leave 2, 1 and 0. The fourth tap gives left = -1 and breaks out, so
		// the alert must refuse it.
		for (int match = 1; ; match++) {
			Assert.True (Engine.RunUntil (() => Object.FindObjectOfType (typeof(MainLiteMenu)) != null, 600));
			Tap (Open<MainLiteMenu> (WindowManager2.GetInstance ()).multiplayerButton);
			int left = GameSettings.instance.definition.multiplayerLiteCount - match;
			if (left < 0) break;
			Assert.Equal (left, PlayerPrefs.GetInt ("mpLeft"));
			Assert.True (Engine.RunUntil (() => Object.FindObjectOfType (typeof(GameOverLiteMenu)) != null, 600));
			Tap (Open<GameOverLiteMenu> (WindowManager2.GetInstance ()).mainMenuButton);
		}
		Assert.StartsWith ("Your monkey is tired out!", Open<AlertMenu> (WindowManager2.GetInstance ("Alerts")).bodyText.text);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void LiteMatchEndsInGameOverLitePayingNoCoins ()
	{
		LoadGame (GameMode.LOCAL);
		// Lite is turned on after LoadGame but before the scene runs, so the match ends in the
		// Lite game-over menu.
		Jungle.GetInstance ().isLite = true;
		int coins = PlayerProfile.GetInstance ().coins.GetAmount ();
		Assert.IsType<GameOverLiteMenu> (PlayToTheEnd (t => false));
		Engine.RunSeconds (2f);
		Assert.Equal (coins, PlayerProfile.GetInstance ().coins.GetAmount ());
	}
}
