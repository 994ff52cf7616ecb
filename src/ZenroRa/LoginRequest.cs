using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Logs in by user name and password; the reply's session carries the user.
	/// </summary>
	public class LoginRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public LoginRequest(string username, string auth) : base("login")
		{
			parameters.Add("username", username);
			parameters.Add("auth", auth);
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
