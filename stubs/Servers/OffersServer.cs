// Stands in for the offers currency server that TapjoyManager polls when it does not leave the
// currency to the plug-in (purchase_get2.php at www.mobile-rewards.example): per game and user it
// keeps the currency earned from offers and not yet collected, and answers a poll (form "user_id",
// "game_id") with it, entries "amount^currencyID" joined by '|', each handed out once; "none" when
// nothing waits, "error" when the form names no user or game. The offer wall shows nothing, so
// currency is earned only by a test's own call (Award). Register puts a new, empty one at its host.
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public class OffersServer
	{
		public const string Host = "www.mobile-rewards.example";

		readonly Dictionary<string, List<string>> earned = new Dictionary<string, List<string>> ();

		public static OffersServer Register ()
		{
			OffersServer server = new OffersServer ();
			WWW.RegisterServer (Host, request => new WWW.Response { text = server.Collect (request.fields) });
			return server;
		}

		/// <summary>For tests only: the user completes an offer worth that amount of the currency.</summary>
		public void Award (int gameId, string userId, int amount, string currencyID)
		{
			string key = gameId + "/" + userId;
			if (!earned.ContainsKey (key)) earned [key] = new List<string> ();
			earned [key].Add (amount + "^" + currencyID);
		}

		string Collect (Dictionary<string, string> form)
		{
			string user, game;
			List<string> entries;
			if (!form.TryGetValue ("user_id", out user) || user == "" || !form.TryGetValue ("game_id", out game)) return "error";
			if (!earned.TryGetValue (game + "/" + user, out entries)) return "none";
			earned.Remove (game + "/" + user);
			return string.Join ("|", entries);
		}
	}
}
