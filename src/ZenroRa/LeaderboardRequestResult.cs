using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// The rows of one page, best first.
	/// </summary>
	public class LeaderboardRequestResult : IRequestResult
	{
		public List<Score> scores = new List<Score>();
		
		public void ParseJSON(JSONWrapper json)
		{
			json.Get<Score>("scores", ref scores);
		}
	}
}
