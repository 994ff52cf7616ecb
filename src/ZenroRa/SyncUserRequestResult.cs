namespace ZenroRa
{
	/// <summary>
	/// Carries nothing of its own: the reply's session user, read by the client, holds the data as stored.
	/// </summary>
	public class SyncUserRequestResult : IRequestResult
	{
		public void ParseJSON(JSONWrapper json)
		{
		}
	}
}
