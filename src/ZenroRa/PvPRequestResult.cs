using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// The friend challenges the user takes part in.
	/// </summary>
	public class PvPRequestResult : IRequestResult
	{
		public List<PvP> pvpList = new List<PvP>();
		
		public void ParseJSON(JSONWrapper json)
		{
			json.Get<PvP>("pvpList", ref pvpList);
		}
	}
}
