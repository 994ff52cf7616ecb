namespace ZenroRa
{
	/// <summary>
	/// The place of the experience asked about among all users. 0 when there is none.
	/// </summary>
	public class ProgressRankRequestResult : LeaderboardRankRequestResult
	{
	}
}
