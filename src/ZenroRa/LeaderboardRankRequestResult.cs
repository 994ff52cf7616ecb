namespace ZenroRa
{
	/// <summary>
	/// The user's place on the board, from 1; 0 when the user has no score there.
	/// </summary>
	public class LeaderboardRankRequestResult : IRequestResult
	{
		public int rank = 0;
		
		public void ParseJSON(JSONWrapper json)
		{
			json.Get("rank", ref rank);
		}
	}
}
