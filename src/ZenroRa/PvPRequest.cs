using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Asks for the user's friend challenges.
	/// </summary>
	public class PvPRequest : RequestBase
	{
		public PvPRequest() : base("pvp")
		{
		}

		public override Dictionary<string, string> GetParams()
		{
			return new Dictionary<string, string>();
		}
	}
}
