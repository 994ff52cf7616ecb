using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenroRa;

/// <summary>J14: the account overlay from the main menu's account button, through the real client
/// against the account server stand-in.</summary>
public class AccountTests : GameTest
{
	static T View<T> () where T : BaseGamenetView
	{
		return GamenetOverlay.instance.GetComponentInChildren<T> ();
	}

	static void TapMenu<T> ()
	{
		Tap (GamenetOverlay.instance.menu.transform.Find (typeof(T).Name).GetComponent<InputElement> ());
	}

	static void Register (string name, string password)
	{
		GamenetOverlayRegisterView view = View<GamenetOverlayRegisterView> ();
		view.username.SetText (name);
		view.email.SetText (name + "@example.com");
		view.password.SetText (password);
		view.age.SetText ("21");
		Tap (view.submitButton);
		Engine.Run (5);
	}

	static void Login (string name, string password)
	{
		GamenetOverlayLoginView view = View<GamenetOverlayLoginView> ();
		view.username.SetText (name);
		view.password.SetText (password);
		Tap (view.submitButton);
		Engine.Run (5);
	}

	[Fact]
	public void RegisterSyncLogoutLoginAndTheWorldBoard ()
	{
		Servers.SettingsServer.Register ();
		Servers.AccountServer server = Servers.AccountServer.Register ();
		foreach (string name in new string[] { "ann", "cat" })
			server.Handle (new Dictionary<string, string> { { "cmd", "register" }, { "username", name }, { "password", "pw" } });
		PlayerPrefs.SetInt ("trainingComplete", 1);
		Application.LoadLevel ("InitLoadScene");
		Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ().currentWindow is MainMenu && WindowManager2.GetInstance ().GetState () == WindowManagerState.IDLE, 3000));

		// The account button opens the overlay on its welcome view; this game takes no guests.
		Tap (((MainMenu)WindowManager2.GetInstance ().currentWindow).gamenetButton);
		Engine.Run (2);
		Assert.False (View<GamenetOverlayWelcomeView> ().guestButton.gameObject.active);
		Tap (View<GamenetOverlayWelcomeView> ().registerButton);
		Register ("bob", "secret");
		Assert.True (DallenexClientAPI.instance.isLoggedIn);
		Assert.Equal ("bob", PlayerProfile.GetInstance ().username);

		// A change syncs the profile up; logging out resets it, logging in brings it back.
		PlayerProfile profile = PlayerProfile.GetInstance ();
		int coins = profile.coins.GetAmount (), xp = profile.monkeys [0].xp;
		// A sync that fails offline stops no later one; a monkey change made while it was on its
		// way is sent by the next check, which the next menu opening makes.
		bool offline = true;
		WWW.RegisterServer (Servers.AccountServer.Host, request => offline ? new WWW.Response { error = "offline" } : new WWW.Response { text = server.Handle (request.fields) });
		profile.coins.AddAmount (500);
		profile.monkeys [0].GainXP (50);
		profile.CheckQueuedSync ();
		Engine.RunSeconds (1);
		offline = false;
		profile.CheckQueuedSync ();
		Engine.RunSeconds (1);
		TapMenu<GamenetOverlayAccountView> ();
		Tap (View<GamenetOverlayAccountView> ().logoutButton);
		Assert.False (DallenexClientAPI.instance.isLoggedIn);
		Assert.Equal (coins, profile.coins.GetAmount ());
		Engine.Run (2);
		Tap (View<GamenetOverlayWelcomeView> ().loginButton);
		Login ("bob", "wrong");
		Assert.Equal ("Incorrect username or password", GamenetOverlay.instance.alert.text);
		Assert.False (DallenexClientAPI.instance.isLoggedIn);
		Login ("bob", "secret");
		Assert.True (DallenexClientAPI.instance.isLoggedIn);
		Assert.Equal (coins + 500, profile.coins.GetAmount ());
		Assert.Equal (xp + 50, profile.monkeys [0].xp);

		GamenetOverlay.instance.ShowView<GamenetOverlayRegisterView> ();
		Register ("Ann", "other");
		Assert.Equal ("Username already taken", GamenetOverlay.instance.alert.text);
		Assert.Equal ("bob", DallenexClientAPI.instance.userManager.localUser.username);

		// bob's row comes from the rating of a server match he plays.
		server.SetScore ("leaderboard", "ann", 300);
		server.SetScore ("leaderboard", "cat", 200);
		Tap (GamenetOverlay.instance.closeButton);
		Sfs2X.GameServer.turns = 0;
		Tap (((MainMenu)WindowManager2.GetInstance ().currentWindow).multiplayerButton);
		Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ().currentWindow is GameOverMenu, 600));
		Tap (Open<GameOverMenu> (WindowManager2.GetInstance ()).mainMenuButton);
		Assert.True (Engine.RunUntil (() => Object.FindObjectOfType (typeof(MainMenu)) != null, 600));
		Tap (Open<MainMenu> (WindowManager2.GetInstance ()).gamenetButton);
		Engine.Run (2);
		TapMenu<GamenetOverlayLeaderboardView> ();
		Engine.Run (5);
		LeaderboardLabel[] rows = View<GamenetOverlayLeaderboardView> ().list.GetComponentsInChildren<LeaderboardLabel> ();
		Assert.Equal (new[] { "ann", "cat", "bob" }, rows.Select (row => row.usernameText.text));
		Assert.Equal (new[] { "1", "2", "3" }, rows.Select (row => row.rankText.text));
		Assert.Empty (Engine.Exceptions);
	}
}
