namespace ZenroRa
{
	/// <summary>
	/// Carries nothing of its own: the reply's session, read by the client, logs the user in.
	/// </summary>
	public class LoginRequestResult : IRequestResult
	{
		public void ParseJSON(JSONWrapper json)
		{
		}
	}
}
