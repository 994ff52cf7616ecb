using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// The user's place on a board. The command is the board's name followed by "rank"; without
	/// one, the world board's.
	/// </summary>
	public class LeaderboardRankRequest : RequestBase
	{
		public LeaderboardRankRequest() : this("leaderboardrank")
		{
		}
		
		public LeaderboardRankRequest(string board) : base(board)
		{
		}

		public override Dictionary<string, string> GetParams()
		{
			return new Dictionary<string, string>();
		}
	}
}
