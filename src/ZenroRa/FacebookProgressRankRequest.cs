using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Asks where the given experience ranks among the user and the friends with these social-network ids.
	/// </summary>
	public class FacebookProgressRankRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public FacebookProgressRankRequest(List<string> ids, int exp) : base("facebookprogressrank")
		{
			parameters.Add("ids", string.Join(",", ids.ToArray()));
			parameters.Add("exp", exp.ToString());
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
