using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Asks the user's place on the world board among the friends with these social-network ids.
	/// </summary>
	public class FacebookLeaderboardRankRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public FacebookLeaderboardRankRequest(List<string> ids) : base("facebookleaderboardrank")
		{
			parameters.Add("ids", string.Join(",", ids.ToArray()));
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
