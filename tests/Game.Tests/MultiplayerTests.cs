/*
 * Runs the Game scene in SERVER mode against the local Sfs2X game server and checks the match flow
 * and the refusals. Static BMSmartFoxManager events record what the manager reports: players at
 * start, turn length, relayed moves and the final position. GameServer.turns and
 * GameServer.version set how the server behaves before the scene loads. The tests also check that
 * an old client version is refused and that an address off this machine is reported as not
 * available.
 */
using Sfs2X;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>J8: the Game scene in SERVER mode, through its BMSmartFoxManager, against the game
/// server stand-in.</summary>
public class MultiplayerTests : GameTest
{
	/// <summary>Loads the Game scene in SERVER mode, which connects to this address.</summary>
	static BMSmartFoxManager LoadGameAt (string ip)
	{
		LoadGame (GameMode.SERVER);
		// The address is set after the settings load but before the next frame runs the scene, so
		// the connection uses this address.
		GameSettings.instance.definition.mpIP = ip;
		Engine.Step ();
		return BMSmartFoxManager.GetInstance ();
	}

	[Fact]
	public void LoginWaitsStartsTheMatchRelaysATurnAndEndsIt ()
	{
		string[] players = null, moves = null;
		int turnSeconds = 0, position = 0;
		// Each handler only stores one argument, and the test then waits on it changing from null
		// or 0.
		System.Action<int[], string[], int, string> inited = (b, p, sp, spM) => players = p;
		System.Action<int> nextTurn = t => turnSeconds = t;
		BMSmartFoxManager.ProcessTurn turn = (b, m, pd, bod, pdd) => moves = m;
		BMSmartFoxManager.MultiGameOver over = (oR, nR, nS, fP, iLR, xp, co, pM, ge) => position = fP;
		BMSmartFoxManager.gameInited += inited;
		BMSmartFoxManager.onStartNextTurn += nextTurn;
		BMSmartFoxManager.onProcessTurn += turn;
		BMSmartFoxManager.onMultiGameOver += over;
		GameServer.turns = 1;
		BMSmartFoxManager sfm = LoadGameAt ("127.0.0.1");
		Assert.True (Engine.RunUntil (() => players != null, 30));
		Assert.Equal ("WAITING FOR 3 PLAYERS", sfm.loadingLabel.text);
		Assert.Equal (4, players.Length);
		// The local player is listed first, as "1,", its username and then more fields.
		Assert.StartsWith ("1," + PlayerProfile.GetInstance ().username + ",", players [0]);

		// After the intro the scene starts the match; the local player's jump is relayed.
		Assert.True (Engine.RunUntil (() => turnSeconds > 0, 600));
		// One more frame lets the board light the local player's tiles for this turn.
		Engine.Step ();
		Tile tile = LitTiles (((GameScene)Object.FindObjectOfType (typeof(GameScene))).arena) [0];
		// A jump is sent as "1," followed by the x and y offset from the player's position to the
		// tile.
		string jump = "1," + (tile.GetPos ().x - GamePlayer.me.x) + "," + (tile.GetPos ().y - GamePlayer.me.y);
		Tap (tile.inputElement);
		// The wait grows with the turn length: 30 frames per turn second, plus 60.
		Assert.True (Engine.RunUntil (() => moves != null, (turnSeconds + 2) * 30));
		Assert.Equal (jump, moves [0]);

		Assert.True (Engine.RunUntil (() => position > 0, 600));
		Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ().currentWindow is GameOverMenu, 300));
	}

	[Fact]
	public void AnOldVersionIsRefusedWithOldVersionMenu ()
	{
		GameServer.version = "0";
		LoadGameAt ("127.0.0.1");
		Assert.True (Engine.RunUntil (() => WindowManager2.GetInstance ("Alerts").currentWindow is OldVersionMenu, 60));
	}

	[Fact]
	public void AnAddressOffThisMachineIsNotAvailable ()
	{
		// A host name rather than a loopback address, which the connection reports as not
		// available.
		LoadGameAt ("game.example");
		AlertMenu alert = null;
		Assert.True (Engine.RunUntil (() => (alert = WindowManager2.GetInstance ("Alerts").currentWindow as AlertMenu) != null && alert.bodyText.text != "", 60));
		Assert.Contains ("not available", alert.bodyText.text);
	}
}
