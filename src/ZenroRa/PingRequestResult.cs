namespace ZenroRa
{
	/// <summary>
	/// Carries nothing of its own: a session in the reply, read by the client, logs its user in.
	/// </summary>
	public class PingRequestResult : IRequestResult
	{
		public void ParseJSON(JSONWrapper json)
		{
		}
	}
}
