namespace ZenroRa
{
	/// <summary>
	/// Carries nothing of its own: the reply's session, read by the client, logs the new user in.
	/// </summary>
	public class RegisterRequestResult : IRequestResult
	{
		public void ParseJSON(JSONWrapper json)
		{
		}
	}
}
