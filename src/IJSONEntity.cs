/// <summary>
/// Contract for types that populate themselves from parsed JSON in a JSONWrapper.
/// </summary>
public interface IJSONEntity
{
	void PopulateFromJSON(JSONWrapper json);
}
