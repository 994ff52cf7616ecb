using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// The asked-about social-network ids that have an account, with that account's id.
	/// </summary>
	public class FacebookConnectionsRequestResult : IRequestResult
	{
		public List<Connection> connections = new List<Connection>();
		
		public void ParseJSON(JSONWrapper json)
		{
			json.Get<Connection>("connections", ref connections);
		}
		
		public class Connection : IJSONEntity
		{
			public string facebookID;
			public int userID = -1;
			
			public void PopulateFromJSON(JSONWrapper json)
			{
				json.Get("facebookID", ref facebookID);
				json.Get("userID", ref userID);
			}
		}
	}
}
