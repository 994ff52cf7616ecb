namespace ZenroRa
{
	/// <summary>
	/// The place of the experience asked about among the user and those friends. 0 when there is none.
	/// </summary>
	public class FacebookProgressRankRequestResult : LeaderboardRankRequestResult
	{
	}
}
