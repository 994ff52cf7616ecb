namespace ZenroRa
{
	/// <summary>
	/// The user's place on the world board among those friends. 0 when there is none.
	/// </summary>
	public class FacebookLeaderboardRankRequestResult : LeaderboardRankRequestResult
	{
	}
}
