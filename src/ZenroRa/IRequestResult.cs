/*
 * Contract for request results that parse themselves from a JSONWrapper.
 */
namespace ZenroRa
{
	public interface IRequestResult
	{
		void ParseJSON(JSONWrapper json);
	}
}
