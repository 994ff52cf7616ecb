/*
 * Lists the local user's Facebook friends as PvP rows, 50 per page. Once Facebook is ready, it
 * asks the server which friend IDs have accounts, then requests the PvP list, and merges both into
 * a cache of row details. Friends with a match or an account go to the front, latest first, and
 * invite-only friends go to the end in friend order. Paging rebuilds the visible rows from the
 * cache, and a tap either posts to the friend's wall or starts a match.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenroRa;

public class GamenetOverlayPvPView : GamenetOverlayFacebookListView {

	public const int ITEMS_PER_PAGE = 50;

	public PaginationDisplay paginationDisplay;
	public GameObject connectButton;

	/// <summary>
	/// Filled by the connections callback and read while the cache is built, which is why the PvP
	/// request waits for it.
	/// </summary>
	List<FacebookConnectionsRequestResult.Connection> connections = new List<FacebookConnectionsRequestResult.Connection>();

	/// <summary>
	/// Holds every row across all pages; ShowPage shows a slice of it.
	/// </summary>
	List<LabelDetails> cache = new List<LabelDetails>();

	protected override void OnEnable() {
		base.OnEnable();
		paginationDisplay.OnPageChanged += HandlePageChanged;
	}

	void HandlePageChanged (int page) {
		ShowPage(page);
	}

	protected override void OnDisable() {
		base.OnDisable();
		paginationDisplay.OnPageChanged -= HandlePageChanged;
	}

	protected override void HandleFacebookUpdated () {
		base.HandleFacebookUpdated();
		connectButton.SetActiveRecursively(!facebookReady);
		paginationDisplay.gameObject.SetActiveRecursively(facebookReady);
		// Resets to one page until the PvP result arrives and sets the real count.
		paginationDisplay.SetPage(1, 1);

		if(!facebookReady) {
			loaderText = string.Empty;
			return;
		}

		ClearList();
		loaderText = "Loading..";
		client.HandleRequest<FacebookConnectionsRequest, FacebookConnectionsRequestResult>(new FacebookConnectionsRequest(FacebookWrapper.facebookIDList), HandleFacebookConnectionsRequest);
	}

	void HandleFacebookConnectionsRequest (FacebookConnectionsRequest request, FacebookConnectionsRequestResult result, RequestState state) {
		if(!isAlive) {
			return;
		}

		connections = result.connections;
		client.HandleRequest<PvPRequest, PvPRequestResult>(new PvPRequest(), HandlePvPRequest);
	}

	void ShowPage (int page) {
		// Example: page 2 covers indices 50 to 99, or fewer if the cache ends sooner.
		int startIndex = (page - 1) * ITEMS_PER_PAGE;
		int endIndex = startIndex + ITEMS_PER_PAGE;
		endIndex = Mathf.Min(cache.Count, endIndex);
		GeekLog.Log<GamenetOverlayPvPView>("ShowPage( {0} ) {1} - {2} of {3}", page, startIndex, endIndex, cache.Count);
		ClearList();

		for (int i = startIndex; i < endIndex; i++) {
			LabelDetails details = cache[i];
			GameObject el = CreateAndAnimate();
			PvPLabel label = el.GetComponent<PvPLabel>();
			label.SetDetails(details.pvp, details.rewardText);
		}

		paginationDisplay.SetPage(page);
	}

	void HandlePvPRequest (PvPRequest request, PvPRequestResult result, RequestState state) {
		if(!isAlive) {
			return;
		}
		cache.Clear();
		ClearList();

		FacebookWrapper.friends.ForEach(delegate(FacebookWrapper.Friend obj) {
			GeekLog.Log<GamenetOverlayPvPView>("Friendr: " + obj.ToString());
		});

		for (int i = 0; i < FacebookWrapper.friends.Count; i++) {
			// A friend whose Facebook ID is already cached is skipped, so a repeated friend gets
			// one row.
			if(cache.Find(delegate(LabelDetails obj) {
				return obj.user.facebookID == FacebookWrapper.friends[i].id;
			}) != null) {
				continue;
			}
			LabelDetails details = new LabelDetails();
			PvP foundPvP = result.pvpList.Find(delegate(PvP obj) {
				return FacebookWrapper.friends[i].id == obj.theirGhost.user.facebookID;
			});
			if(foundPvP != null) {
				details.pvp = foundPvP;
				details.rewardText = overlay.extension.PvPReward(foundPvP);
				details.user = foundPvP.theirGhost.user;

				// Reverse, add, reverse inserts at the front, so later insertions land before
				// earlier ones.
				cache.Reverse();
				cache.Add(details);
				cache.Reverse();
			} else {
				FacebookConnectionsRequestResult.Connection connection = connections.Find(delegate(FacebookConnectionsRequestResult.Connection obj) {
					return obj.facebookID == FacebookWrapper.friends[i].id;
				});

				GeekLog.Log<GamenetOverlayPvPView>("Showing invite for: " + FacebookWrapper.friends[i]);

				User user = new User();
				// An id of -1 marks a friend with no account.
				user.id = connection == null ? -1 : connection.userID;
				user.facebookID = FacebookWrapper.friends[i].id;

				// Builds a placeholder match with the local user on ghost_a and the friend on
				// ghost_b.
				PvP fui = new PvP();
				fui.ghost_a = new Ghost();
				fui.ghost_a.user = client.userManager.localUser;
				fui.ghost_b = new Ghost();
				fui.ghost_b.user = user;

				details.pvp = fui;
				details.rewardText = connection != null ? "Challenge" : "Invite";
				details.user = user;

				if(connection != null) {
					cache.Reverse();
					cache.Add(details);
					cache.Reverse();
				} else {
					cache.Add(details);
				}
			}
		}

		// Pages are the cache size over 50, rounded up and at least 1: 0 rows give 1 page, 101
		// give 3.
		paginationDisplay.SetPage(1, Mathf.Max(1, Mathf.CeilToInt((float)cache.Count / ITEMS_PER_PAGE)));
		ShowPage(1);

		loaderText = string.Empty;
	}

	protected override void HandleinputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		base.HandleinputAction (element, action, input);
		if(action != InputElement.InputAction.UP) {
			return;
		}
		PvPLabel label = element.GetComponent<PvPLabel>();
		if(label == null) {
			return;
		}

		// Every branch except the no-account one starts the match through the extension; they
		// differ only in the log text.
		if(label.pvp.theirGhost.user.id == -1) {
			GeekLog.Log<GamenetOverlayPvPView>("User not connected: " + label.pvp);
			FacebookWrapper.ShowWallPostDialog(label.pvp.theirGhost.user.facebookID, FacebookWrapper.settings.postToWallText);
		} else if(label.pvp.theirGhost.id == -1) {
			GeekLog.Log<GamenetOverlayPvPView>("User connected but no ghost: " + label.pvp);
			overlay.extension.PlayPvP(label.pvp);
		} else if(label.pvp.myGhost.id == -1) {
			GeekLog.Log<GamenetOverlayPvPView>("User connected, has ghost, I don't: " + label.pvp);
			overlay.extension.PlayPvP(label.pvp);
		} else {
			GeekLog.Log<GamenetOverlayPvPView>("User connected, we both have ghosts: " + label.pvp);
			overlay.extension.PlayPvP(label.pvp);
		}
	}

	/// <summary>
	/// Per-row data kept between pages; user serves the duplicate check.
	/// </summary>
	private class LabelDetails {
		public PvP pvp;
		public string rewardText;
		public User user;
	}
}
