using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Asks which of these social-network ids have an account.
	/// </summary>
	public class FacebookConnectionsRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public FacebookConnectionsRequest(List<string> ids) : base("facebookconnections")
		{
			parameters.Add("ids", string.Join(",", ids.ToArray()));
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
