using UnityEngine;
using ZenroRa;

/// <summary>
/// The world board, a page of scores at a time. Pages fetched are shared by every board view for
/// CACHE_TTL seconds, keyed by the view's name and the page.
/// </summary>
public class GamenetOverlayLeaderboardView : BaseGamenetView
{
	public const int PAGE_SIZE = 10;
	private const double CACHE_TTL = 60;
	
	protected static TTLCollection<LeaderboardRequestResult> cache = new TTLCollection<LeaderboardRequestResult>(true);
	
	public PaginationDisplay pagination;
	public Transform list;
	
	void OnEnable()
	{
		pagination.OnPageChanged += HandlePageChanged;
	}
	
	void OnDisable()
	{
		pagination.OnPageChanged -= HandlePageChanged;
	}
	
	public override void Opened()
	{
		base.Opened();
		pagination.SetPage(1);
		MakeRequest();
	}
	
	void HandlePageChanged(int page)
	{
		pagination.SetPage(page);
		MakeRequest();
	}
	
	protected virtual void MakeRequest()
	{
		TTLData<LeaderboardRequestResult> response = cache.Get(gameObject.name + (pagination.GetCurrentPage() - 1).ToString());
		if (null != response)
		{
			Load(response.data);
		}
		else
		{
			client.HandleRequest<LeaderboardRequest, LeaderboardRequestResult>(new LeaderboardRequest("leaderboard", pagination.GetCurrentPage() - 1, PAGE_SIZE), HandleLeaderboardRequest);
		}
	}
	
	protected void HandleLeaderboardRequest(LeaderboardRequest request, LeaderboardRequestResult result, RequestState state)
	{
		if (!isAlive)
			return;
		
		if (state.result == RequestState.Result.ERROR)
		{
			GamenetOverlay.ShowAlert(state.error.description);
			return;
		}
		
		cache.Set(gameObject.name + request.GetParams()["page"], new TTLData<LeaderboardRequestResult>(result, CACHE_TTL));
		Load(result);
	}
	
	/// <summary>
	/// Replaces the rows with a LeaderboardLabel per score.
	/// </summary>
	protected void Load(LeaderboardRequestResult result)
	{
		foreach (Transform row in list)
		{
			Destroy(row.gameObject);
		}
		
		foreach (Score score in result.scores)
		{
			GameObject row = (GameObject)Instantiate(Resources.Load("LeaderboardLabel"));
			row.transform.parent = list;
			row.GetComponent<LeaderboardLabel>().SetDetails(score);
		}
	}
}
