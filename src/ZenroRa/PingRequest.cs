using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Checks the server; a reply to a stored session logs its user back in.
	/// </summary>
	public class PingRequest : RequestBase
	{
		public PingRequest() : base("ping")
		{
		}

		public override Dictionary<string, string> GetParams()
		{
			return new Dictionary<string, string>();
		}
	}
}
