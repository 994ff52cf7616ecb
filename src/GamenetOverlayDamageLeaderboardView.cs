/*
 * Serves each damage leaderboard page from the inherited cache when it can, and otherwise requests
 * it with MonkeyDamageLeaderboardRequest. The pager counts from 1 and the request from 0, so page
 * 1 is cached under the object name plus "0".
 */
using ZenroRa;
using System.Security.Cryptography;

public class GamenetOverlayDamageLeaderboardView : GamenetOverlayLeaderboardView {
	
	protected override void MakeRequest()
	{
		TTLData<LeaderboardRequestResult> response = cache.Get( gameObject.name + ( pagination.GetCurrentPage() -1 ).ToString() );
		if( null != response )
		{
			Load( response.data );
		}
		else
		{
			client.HandleRequest<LeaderboardRequest, LeaderboardRequestResult>( new MonkeyDamageLeaderboardRequest( pagination.GetCurrentPage() - 1, PAGE_SIZE ), HandleLeaderboardRequest );
		}
	}
	
}
