using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Asks where the given experience ranks among all users.
	/// </summary>
	public class ProgressRankRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public ProgressRankRequest(int exp) : base("progressrank")
		{
			parameters.Add("exp", exp.ToString());
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
