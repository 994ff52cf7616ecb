using System.Collections.Generic;

namespace ZenroRa
{
	/// <summary>
	/// Creates an account and logs it in; with no arguments a guest account, which has no name,
	/// password or email of its own.
	/// </summary>
	public class RegisterRequest : RequestBase
	{
		private Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		public RegisterRequest() : base("register")
		{
		}
		
		public RegisterRequest(string user, string pass, string email, bool optIn) : base("register")
		{
			parameters.Add("username", user);
			parameters.Add("password", pass);
			parameters.Add("email", email);
			parameters.Add("optIn", optIn ? "1" : "0");
		}
		
		public RegisterRequest(string user, string pass, string email, bool optIn, int age) : this(user, pass, email, optIn)
		{
			parameters.Add("age", age.ToString());
		}

		public override Dictionary<string, string> GetParams()
		{
			return parameters;
		}
	}
}
