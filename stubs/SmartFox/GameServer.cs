// Stand-in for the game's own SmartFox game server (its zone extension), reached in-process by
// the SmartFox client stand-in. It plays no game rules: it accepts the zone login (refusing a
// client whose serverVersion is not its own), seats the player in a game room with idle seats,
// relays the player's moves turn by turn with an unchanged, empty board and no play-out, and ends
// the match after a set number of turns or when the player quits, keeping ratings per name and
// putting a registered player's rating on the account server's world board.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Sfs2X
{
	public class GameServer
	{
		const string VERSION = "0.1.0";
		const int TURNS = 10;

		/// <summary>A test may change these; Engine.Reset puts them back.</summary>
		public static string version = VERSION;
		public static int turns = TURNS;
		static int turnSeconds = 5;
		static readonly Dictionary<string, int> ratings = new Dictionary<string, int> ();
		static readonly Dictionary<string, int> streaks = new Dictionary<string, int> ();

		static GameServer ()
		{
			Engine.resetting += () => {
				version = VERSION;
				turns = TURNS;
				ratings.Clear ();
				streaks.Clear ();
			};
		}

		const int SEATS = 4, BOARD_WIDTH = 13, INIT_ROWS = 3, HEALTH = 100, RATING_STEP = 10;
		static readonly int[,] START = { { 0, 4 }, { 4, 5 }, { 8, 5 }, { 12, 4 } };

		readonly SmartFox client;
		string name;
		bool playing, turnOpen;
		int turnsPlayed, moveX, moveY;
		float turnEnd;

		internal GameServer (SmartFox client) { this.client = client; }

		internal void Receive (object request)
		{
			LoginRequest login = request as LoginRequest;
			if (login != null) { Login (login.userName, login.parameters); return; }
			ExtensionRequest ext = (ExtensionRequest)request;
			if (!playing) return;
			switch (ext.command) {
			case "sG":
			case "aC":
				if (turnOpen) break;
				if (turnsPlayed >= turns) GameOver (1);
				else StartTurn ();
				break;
			case "mD":
				moveX = ext.parameters.GetInt ("x");
				moveY = ext.parameters.GetInt ("y");
				break;
			case "qG":
				GameOver (SEATS);
				break;
			}
		}

		/// <summary>Closes a turn once its time (and a second's grace for the client's timer) is up.</summary>
		internal void Update ()
		{
			if (!turnOpen || Time.time < turnEnd) return;
			turnOpen = false;
			turnsPlayed++;
			string[] moves = new string[SEATS];
			for (int seat = 0; seat < SEATS; seat++) moves [seat] = (seat + 1) + "," + (seat == 0 ? moveX + "," + moveY : "0,0");
			SFSObject p = new SFSObject ();
			p.PutIntArray ("b", new int[BOARD_WIDTH]);
			p.PutUtfStringArray ("m", moves);
			p.PutUtfStringArray ("pd", new string[0]);
			p.PutUtfStringArray ("bod", new string[0]);
			p.PutUtfStringArray ("pdd", new string[0]);
			Send ("pT", p);
		}

		void Login (string userName, ISFSObject p)
		{
			if (p.GetUtfString ("serverVersion") != version) {
				client.Dispatch (SFSEvent.LOGIN_ERROR, "errorMessage", "User has old version");
				return;
			}
			name = userName;
			if (!ratings.ContainsKey (name)) ratings [name] = 0;
			client.Dispatch (SFSEvent.LOGIN, "success", true, "user", new User (name));
			client.Dispatch (SFSEvent.ROOM_JOIN, "room", new Room (true));

			SFSObject waiting = new SFSObject ();
			waiting.PutInt ("w", SEATS - 1);
			Send ("wU", waiting);

			string victory = p.GetUtfString ("victory");
			string[] players = new string[SEATS];
			players [0] = Record (0, name, p.GetUtfString ("presName"), p.GetInt ("charId") + "!" + p.GetUtfString ("outfit") + "!" + (victory == "" ? "0" : victory), !p.GetBool ("isGuest"), ratings [name]);
			for (int seat = 1; seat < SEATS; seat++) players [seat] = Record (seat, "Idle" + seat, "Idle" + seat, seat + "!!0", false, 0);
			SFSObject game = new SFSObject ();
			game.PutIntArray ("b", new int[BOARD_WIDTH * INIT_ROWS]);
			game.PutUtfStringArray ("p", players);
			game.PutInt ("sp", 0);
			game.PutUtfString ("spM", "");
			Send ("iG", game);
			playing = true;
		}

		/// <summary>"userId,name,presName,x,y,health,won,lost,charId!outfit!victory,registered,points"</summary>
		static string Record (int seat, string user, string presName, string character, bool registered, int points)
		{
			return (seat + 1) + "," + user + "," + presName + "," + START [seat, 0] + "," + START [seat, 1] + "," + HEALTH + ",0,0," + character + "," + (registered ? "1" : "0") + "," + points;
		}

		void StartTurn ()
		{
			moveX = moveY = 0;
			turnOpen = true;
			turnEnd = Time.time + turnSeconds + 1f;
			SFSObject p = new SFSObject ();
			p.PutInt ("t", turnSeconds);
			Send ("sNT", p);
		}

		void GameOver (int position)
		{
			playing = turnOpen = false;
			int oldRating = ratings [name];
			bool won = position == 1;
			ratings [name] = Mathf.Max (0, oldRating + (won ? RATING_STEP : -RATING_STEP));
			if (Servers.AccountServer.registered != null) Servers.AccountServer.registered.SetScore ("leaderboard", name, ratings [name]);
			int streak;
			streaks.TryGetValue (name, out streak);
			streaks [name] = streak = won ? streak + 1 : 0;
			SFSObject p = new SFSObject ();
			p.PutInt ("oR", oldRating);
			p.PutInt ("nR", ratings [name]);
			p.PutInt ("nS", streak);
			p.PutInt ("fP", position);
			p.PutInt ("iLR", 0);
			p.PutInt ("xp", 0);
			p.PutInt ("co", 0);
			p.PutInt ("pM", 1);
			p.PutInt ("ge", 0);
			Send ("gO", p);
		}

		void Send (string cmd, SFSObject p)
		{
			client.Dispatch (SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", p);
		}
	}
}
