/*
 * Shows one of four rank numbers for the local player on the attached text mesh. Start first looks
 * in a static cache that every instance shares, keyed by the rank type's name, and shows a live
 * entry at once. On a miss it starts a dot animation and sends the server request that matches
 * rankType. The reply callback stops the animation and shows either the rank or "--". A good reply
 * stays cached for 200 seconds, so other displays of the same type that start within that time
 * send no request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenroRa;

[RequireComponent(typeof(tk2dTextMesh))]
public class DallenexRankDisplay : MonoBehaviour
{
	/// <summary>
	/// Looks the component up on each access; RequireComponent above keeps it present.
	/// </summary>
	public tk2dTextMesh textMesh { get { return gameObject.GetComponent<tk2dTextMesh>(); } }
	/// <summary>
	/// Seconds, since TTLData measures age with TotalSeconds.
	/// </summary>
	private const double CACHE_TTL = 200;
	
	/// <summary>
	/// Cleared in OnDisable so request callbacks that arrive after the display was disabled leave
	/// the text alone.
	/// </summary>
	private bool isAlive = true;
	/// <summary>
	/// Built with autoExpire, so Get drops entries older than CACHE_TTL and returns null instead.
	/// </summary>
	static TTLCollection<DefaultedPlayerPrefInt> cache = new TTLCollection<DefaultedPlayerPrefInt>(true);
	public RankType rankType;
	
	public enum RankType
	{
		Progress,
		ProgressFriends,
		LeaderBoard,
		LeaderBoardFriends,
	}
	
	void OnEnable()
	{
		isAlive = true;
	}
	
	void OnDisable()
	{
		isAlive = false;
	}
	
	void Start()
	{
		// Get does not restart an entry's clock, so a cached rank expires 200 seconds after it was
		// fetched, however often it is read.
		TTLData<DefaultedPlayerPrefInt> data = cache.Get(rankType.ToString());
		if (data != null)
		{
			textMesh.text = data.data.current.ThousandSeperate();
			textMesh.Commit();
		}
		else
		{
			// Started by name because only a coroutine started with a string can be stopped with
			// StopCoroutine(string), as every callback below does.
			StartCoroutine("UpdateText");
			if (rankType == RankType.Progress)
			{
				DallenexClientAPI.instance.HandleRequest(new ProgressRankRequest(DallenexClientAPI.instance.userManager.localUser.progress.exp), delegate(ProgressRankRequest request, ProgressRankRequestResult result, RequestState state) {
					
					if (!isAlive)
					{
						return;
					}
					StopCoroutine("UpdateText");
					// A rank of 0 is handled like a failed request: it shows "--" and is not
					// cached, so the next display asks again.
					if (state.result == RequestState.Result.SUCCESS && result.rank != 0)
					{
						textMesh.text = result.rank.ThousandSeperate();
						// The rank goes both to the constructor and to current; a cache hit in
						// Start reads current.
						DefaultedPlayerPrefInt dataToCache = new DefaultedPlayerPrefInt("cachedRankData" + rankType, result.rank);
						dataToCache.current = result.rank;
						cache.Set(rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dataToCache, CACHE_TTL));
					}
					else
					{
						textMesh.text = "--";
					}
					textMesh.Commit();
				});
			}
			else if (rankType == RankType.ProgressFriends && FacebookWrapper.IsLoggedIn () && !string.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID))
			{
				List<string> friendIDs = new List<string>();
				foreach(FacebookWrapper.Friend friend in FacebookWrapper.friends)
				{
					friendIDs.Add (friend.id);
				}
				
				DallenexClientAPI.instance.HandleRequest(new FacebookProgressRankRequest(friendIDs, DallenexClientAPI.instance.userManager.localUser.progress.exp), delegate(FacebookProgressRankRequest request, FacebookProgressRankRequestResult result, RequestState state) {
					if (!isAlive)
					{
						return;
					}
					StopCoroutine("UpdateText");
					if (state.result == RequestState.Result.SUCCESS && result.rank != 0)
					{
						textMesh.text = result.rank.ThousandSeperate();
						DefaultedPlayerPrefInt dataToCache = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType, result.rank);
						dataToCache.current = result.rank;
						cache.Set(rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dataToCache, CACHE_TTL));
					}
					else
					{
						textMesh.text = "--";
					}
					textMesh.Commit();
				});
			}
			else if (rankType == RankType.LeaderBoard)
			{
				DallenexClientAPI.instance.HandleRequest(new LeaderboardRankRequest(), delegate(LeaderboardRankRequest request, LeaderboardRankRequestResult result, RequestState state) {
					if (!isAlive)
					{
						return;
					}
					StopCoroutine("UpdateText");
					if (state.result == RequestState.Result.SUCCESS && result.rank != 0)
					{
						textMesh.text = result.rank.ThousandSeperate();
						DefaultedPlayerPrefInt dataToCache = new DefaultedPlayerPrefInt("cachedRankData" + rankType, result.rank);
						dataToCache.current = result.rank;
						cache.Set(rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dataToCache, CACHE_TTL));					
					}
					else
					{
						textMesh.text = "--";
					}
					textMesh.Commit();
				});
			}
			else if (rankType == RankType.LeaderBoardFriends && FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID))
			{
				List<string> friendIDs = new List<string>();
				foreach(FacebookWrapper.Friend friend in FacebookWrapper.friends)
				{
					friendIDs.Add (friend.id);
				}
				
				DallenexClientAPI.instance.HandleRequest(new FacebookLeaderboardRankRequest(friendIDs), delegate(FacebookLeaderboardRankRequest request, FacebookLeaderboardRankRequestResult result, RequestState state) {
					if (!isAlive)
					{
						return;
					}
					StopCoroutine("UpdateText");
					if (state.result == RequestState.Result.SUCCESS && result.rank != 0)
					{
						textMesh.text = result.rank.ThousandSeperate();
						DefaultedPlayerPrefInt dataToCache = new DefaultedPlayerPrefInt("cachedRankData" + rankType, result.rank);
						dataToCache.current = result.rank;
						cache.Set(rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dataToCache, CACHE_TTL));					
					}
					else
					{
						textMesh.text = "--";
					}
					textMesh.Commit();
				});
			}
			else
			{
				// A friends rank with no social login sends no request, so the wait ends here.
				StopCoroutine("UpdateText");
				textMesh.text = "--";
				textMesh.Commit();
			}
		}
	}
	
	IEnumerator UpdateText()
	{
		// Shows one dot at once, then every second cycles . to .. to ... and back to . until
		// StopCoroutine ends the loop.
		textMesh.text = ".";
		textMesh.Commit();
		
		while(true)
		{
			yield return new WaitForSeconds(1);
			// Any length other than 1 or 2 goes back to a single dot.
			textMesh.text = textMesh.text.Length == 1 ? ".." : (textMesh.text.Length == 2 ? "..." : ".");
			textMesh.Commit();
		}
	}
}
