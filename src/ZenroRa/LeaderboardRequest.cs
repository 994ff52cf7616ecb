using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// One page of a board, best first. The board is the command's name; page counts from 0.
	/// </summary>
	public class LeaderboardRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public LeaderboardRequest(string board, int page, int pageSize) : base(board)
		{
			parameters.Add("page", page.ToString());
			parameters.Add("pageSize", pageSize.ToString());
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
