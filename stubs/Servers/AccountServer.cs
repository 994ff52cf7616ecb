// Stands in for the game's online account and leaderboard API (the server at DallenexClientAPI's
// apiLocation): users (guests too), sessions, the user data the game syncs, boards and ranks,
// all in memory. It answers the form the client posts ("cmd", "requestID", "session", the
// request's own fields) with the JSON the client reads: "requestID" echoed, "time", "session"
// {sessionKey, user} to ping, register, login and sync when a user is logged in, "error"
// {code, desc} on failure, and the command's own fields. The signature ("key") is not checked.
// Register puts a new, empty one at the client's host (for the host program and the tests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Servers
{
	public class AccountServer
	{
		public const string Host = "api.scoreboard.example";

		/// <summary>The boards, each named by the command that lists it; its rank command adds "rank".</summary>
		public static readonly string[] Boards = { "leaderboard", "bmdamage" };

		class Account
		{
			public int id;
			public string username, password, email, facebookID;
			public Dictionary<string, JsonElement> data = new Dictionary<string, JsonElement> ();
		}

		readonly List<Account> accounts = new List<Account> ();
		readonly Dictionary<string, Account> sessions = new Dictionary<string, Account> ();
		readonly Dictionary<string, Dictionary<Account, float>> scores = new Dictionary<string, Dictionary<Account, float>> ();

		/// <summary>Sends the client's requests to a new, empty server and returns it.</summary>
		public static AccountServer Register ()
		{
			AccountServer server = registered = new AccountServer ();
			WWW.RegisterServer (Host, request => new WWW.Response { text = server.Handle (request.fields) });
			return server;
		}

		/// <summary>The server the client's requests reach, for the game server's boards.</summary>
		internal static AccountServer registered;

		/// <summary>Records a user's score on a board ("exp" holds experience), as a game's end would; no account, no score.</summary>
		public void SetScore (string board, string username, float score)
		{
			Account account = accounts.Find (a => a.username == username);
			if (account != null) Board (board) [account] = score;
		}

		public string Handle (Dictionary<string, string> form)
		{
			var reply = new Dictionary<string, object> ();
			reply ["requestID"] = int.Parse (Field (form, "requestID") ?? "-1");
			reply ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
			string cmd = Field (form, "cmd") ?? "", key = Field (form, "session") ?? "";
			Account user;
			sessions.TryGetValue (key, out user);
			string error = Answer (cmd, form, reply, ref user, ref key);
			if (error != null)
				reply ["error"] = new Dictionary<string, object> { { "code", 1 }, { "desc", error } };
			else if (user != null && (cmd == "ping" || cmd == "register" || cmd == "login" || cmd == "sync"))
				reply ["session"] = new Dictionary<string, object> { { "sessionKey", key }, { "user", UserJSON (user) } };
			return JsonSerializer.Serialize (reply);
		}

		/// <summary>Fills the reply for one command; returns the error text, or null.</summary>
		string Answer (string cmd, Dictionary<string, string> form, Dictionary<string, object> reply, ref Account user, ref string key)
		{
			switch (cmd) {
			case "ping":
				return null;
			case "register":
				string name = Field (form, "username");
				if (name != null && accounts.Exists (a => string.Equals (a.username, name, StringComparison.OrdinalIgnoreCase)))
					return "Username already taken";
				user = new Account { id = accounts.Count + 1, username = name, password = Field (form, "password"), email = Field (form, "email") };
				if (name == null)
					user.username = "Guest" + user.id;
				accounts.Add (user);
				key = NewSession (user);
				return null;
			case "login":
				Account found = accounts.Find (a => a.username == Field (form, "username") && a.password != null && a.password == Field (form, "auth"));
				if (found == null)
					return "Incorrect username or password";
				user = found;
				key = NewSession (user);
				return null;
			}
			return user == null ? "Not logged in" : Serve (cmd, form, reply, user);
		}

		/// <summary>Fills the reply for a command that needs a logged-in user.</summary>
		string Serve (string cmd, Dictionary<string, string> form, Dictionary<string, object> reply, Account user)
		{
			List<Account> friends = (Field (form, "ids") ?? "").Split (',').Select (id => accounts.Find (a => a.facebookID != null && a.facebookID == id)).Where (a => a != null).ToList ();
			switch (cmd) {
			case "sync":
				try {
					foreach (var field in JsonDocument.Parse (Field (form, "user") ?? "").RootElement.EnumerateObject ())
						user.data [field.Name] = field.Value.Clone ();
				} catch (JsonException) {
					return "Bad user data";
				}
				return null;
			case "progressrank":
				int exp = int.Parse (Field (form, "exp") ?? "0");
				reply ["rank"] = 1 + accounts.Count (a => Exp (a) > exp);
				return null;
			case "facebookprogressrank":
				exp = int.Parse (Field (form, "exp") ?? "0");
				reply ["rank"] = 1 + friends.Count (a => a != user && Exp (a) > exp);
				return null;
			case "facebookleaderboardrank":
				friends.Add (user);
				reply ["rank"] = Rank (Board (Boards [0]).Where (s => friends.Contains (s.Key)), user);
				return null;
			case "facebookconnections":
				reply ["connections"] = friends.Select (a => new Dictionary<string, object> { { "facebookID", a.facebookID }, { "userID", a.id } });
				return null;
			case "pvp":
				// No game records a friend challenge here, so there are none to list.
				reply ["pvpList"] = new object[0];
				return null;
			}
			foreach (string board in Boards) {
				if (cmd == board + "rank") {
					reply ["rank"] = Rank (Board (board), user);
					return null;
				}
				if (cmd == board) {
					int page = int.Parse (Field (form, "page") ?? "0"), size = int.Parse (Field (form, "pageSize") ?? "10");
					reply ["scores"] = Board (board).OrderByDescending (s => s.Value).Skip (page * size).Take (size)
						.Select ((s, i) => new Dictionary<string, object> { { "rank", page * size + i + 1 }, { "score", s.Value }, { "user", UserJSON (s.Key) } });
					return null;
				}
			}
			return "Unknown command " + cmd;
		}

		/// <summary>The user's place among the given scores, from 1; 0 when the user has none.</summary>
		static int Rank (IEnumerable<KeyValuePair<Account, float>> board, Account user)
		{
			var list = board.ToList ();
			if (!list.Exists (s => s.Key == user))
				return 0;
			float mine = list.Find (s => s.Key == user).Value;
			return 1 + list.Count (s => s.Value > mine);
		}

		int Exp (Account user)
		{
			float exp;
			return Board ("exp").TryGetValue (user, out exp) ? (int) exp : 1;
		}

		Dictionary<Account, float> Board (string board)
		{
			if (!scores.ContainsKey (board))
				scores [board] = new Dictionary<Account, float> ();
			return scores [board];
		}

		string NewSession (Account user)
		{
			string key = Guid.NewGuid ().ToString ("N");
			sessions [key] = user;
			return key;
		}

		/// <summary>The user as the client reads it: its synced data with the account's own fields over it.</summary>
		Dictionary<string, object> UserJSON (Account user)
		{
			var json = user.data.ToDictionary (f => f.Key, f => (object) f.Value);
			json ["id"] = user.id;
			json ["username"] = user.username;
			json ["email"] = user.email;
			json ["facebookID"] = user.facebookID;
			json ["progress"] = new Dictionary<string, object> { { "exp", Exp (user) } };
			return json;
		}

		static string Field (Dictionary<string, string> form, string name)
		{
			string value;
			return form.TryGetValue (name, out value) ? value : null;
		}
	}
}
