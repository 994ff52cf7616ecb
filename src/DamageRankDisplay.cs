/*
 * Shows the player's monkey-damage leaderboard rank in the required tk2dTextMesh. Start first
 * checks a static TTL cache; on a hit the value is shown and no request is sent. On a miss it
 * starts the dot animation and requests the rank, and the reply stops the animation and writes the
 * rank or "--". OnEnable and OnDisable keep isAlive current so that a reply arriving while
 * disabled changes nothing.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof(tk2dTextMesh))]
public class DamageRankDisplay : MonoBehaviour {
	
	private const double CACHE_TTL = 200;
	private bool isAlive = true;
	
	/// <summary>
	/// Static, so every instance shares one rank entry under the key "MonkeyDamage".
	/// </summary>
	private static TTLCollection<DefaultedPlayerPrefInt> cache = new TTLCollection<DefaultedPlayerPrefInt>(true);
	
	public tk2dTextMesh textMesh { 
	    get { 
	        return gameObject.GetComponent<tk2dTextMesh>();
	   }
	}
	
	void OnEnable()
	{
		isAlive = true;	
	}
	
	void OnDisable()
	{
		isAlive = false;	
	}

	// Use this for initialization
	void Start () {
		TTLData<DefaultedPlayerPrefInt> ttl = cache.Get( "MonkeyDamage" );
		if( null != ttl )
		{
			textMesh.text = ttl.data.current.ThousandSeperate();
			textMesh.Commit();
			return;
		}
		
		StartCoroutine( "UpdateText" );
		
		ZenroRa.DallenexClientAPI.instance.HandleRequest<ZenroRa.MonkeyDamageLeaderboardRankRequest, ZenroRa.LeaderboardRankRequestResult>( new ZenroRa.MonkeyDamageLeaderboardRankRequest(), (request, result, state) => {
			
			if( !isAlive ) return;
			StopCoroutine("UpdateText" );
			
			Debug.Log( "state.result:" + state.result );
			// A rank of 0 counts as no rank: it shows "--" and is not cached.
			if(state.result == ZenroRa.RequestState.Result.SUCCESS && result.rank != 0 )
			{
				textMesh.text = result.rank.ThousandSeperate();

				DefaultedPlayerPrefInt rank = new DefaultedPlayerPrefInt( "cachedRankDataMonkeyDamage", result.rank );
				rank.current = result.rank;
				cache.Set( "MonkeyDamage", new TTLData<DefaultedPlayerPrefInt>( rank, CACHE_TTL ));
			}
			else
			{
				textMesh.text = "--";
			}
			textMesh.Commit();
		});
	}
	
	IEnumerator UpdateText()
	{
		textMesh.text = ".";
		textMesh.Commit();
	
		while (true)
		{
			yield return new WaitForSeconds(1);
			// Cycles one, two, three dots, then back to one, with one step each second.
			textMesh.text = textMesh.text.Length == 1 ? ".." : textMesh.text.Length == 2 ? "..." :".";
			textMesh.Commit();
		}
	}
}
