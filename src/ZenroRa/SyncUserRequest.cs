using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Sends the local user's data to be kept by the server; the reply's session carries the user
	/// as stored.
	/// </summary>
	public class SyncUserRequest : RequestBase
	{
		public SyncUserRequest() : base("sync")
		{
		}

		public override Dictionary<string, string> GetParams()
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("user", DallenexClientAPI.instance.userManager.localUser.ConvertToJSON());
			return parameters;
		}
	}
}
