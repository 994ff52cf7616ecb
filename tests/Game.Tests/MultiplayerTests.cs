using Sfs2X;
using UnityEngine;
using Xunit;

/// <summary>J8: the multiplayer client, BMSmartFoxManager, against the game server stand-in.</summary>
public class MultiplayerTests : GameTest
{
	readonly BMSmartFoxManager sfm;

	public MultiplayerTests ()
	{
		sfm = ((GameObject)Object.Instantiate (Resources.Load ("BMSmartFoxManager"))).GetComponent<BMSmartFoxManager> ();
		sfm.loadingLabel.transform.parent = new GameObject ("LoadingPanel").transform;
	}

	void ConnectTo (string ip)
	{
		GameSettings.instance.definition.mpIP = ip;
		sfm.Connect ();
	}

	[Fact]
	public void LoginWaitsStartsTheMatchRelaysATurnAndEndsIt ()
	{
		string[] players = null, moves = null;
		int turnSeconds = 0, position = 0, oldRating = -1, newRating = -1;
		System.Action<int[], string[], int, string> inited = (b, p, sp, spM) => players = p;
		System.Action<int> nextTurn = t => turnSeconds = t;
		BMSmartFoxManager.ProcessTurn turn = (b, m, pd, bod, pdd) => moves = m;
		BMSmartFoxManager.MultiGameOver over = (oR, nR, nS, fP, iLR, xp, co, pM, ge) => { position = fP; oldRating = oR; newRating = nR; };
		BMSmartFoxManager.gameInited += inited;
		BMSmartFoxManager.onStartNextTurn += nextTurn;
		BMSmartFoxManager.onProcessTurn += turn;
		BMSmartFoxManager.onMultiGameOver += over;
		int turns = GameServer.turns;
		GameServer.turns = 1;
		try {
			ConnectTo ("127.0.0.1");
			Assert.True (Engine.RunUntil (() => players != null, 30));
			Assert.Equal ("WAITING FOR 3 PLAYERS", sfm.loadingLabel.text);
			Assert.Equal (4, players.Length);
			Assert.StartsWith ("1," + PlayerProfile.GetInstance ().username + ",", players [0]);

			sfm.SendStartGame ();
			Assert.True (Engine.RunUntil (() => turnSeconds > 0, 30));
			sfm.SendMoveData (new Move (1, -1), 0);
			Assert.True (Engine.RunUntil (() => moves != null, (turnSeconds + 2) * 30));
			Assert.Equal ("1,1,-1", moves [0]);

			sfm.SendAnimComplete ();
			Assert.True (Engine.RunUntil (() => position > 0, 30));
			Assert.Equal (1, position);
			Assert.True (newRating > oldRating);
		} finally {
			GameServer.turns = turns;
			BMSmartFoxManager.gameInited -= inited;
			BMSmartFoxManager.onStartNextTurn -= nextTurn;
			BMSmartFoxManager.onProcessTurn -= turn;
			BMSmartFoxManager.onMultiGameOver -= over;
		}
	}

	[Fact]
	public void AnOldVersionIsRefusedWithOldVersionMenu ()
	{
		string version = GameServer.version;
		GameServer.version = sfm.serverVersion + ".1";
		try {
			ConnectTo ("127.0.0.1");
			Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ("Alerts").currentWindow is OldVersionMenu, 60));
		} finally {
			GameServer.version = version;
		}
	}

	[Fact]
	public void AnAddressOffThisMachineIsNotAvailable ()
	{
		ConnectTo ("203.0.113.10");
		AlertMenu alert = null;
		Assert.True (Engine.RunUntil (() => (alert = WindowManager2.GetInstance ("Alerts").currentWindow as AlertMenu) != null && alert.bodyText.text != "", 60));
		Assert.Contains ("not available", alert.bodyText.text);
	}
}
