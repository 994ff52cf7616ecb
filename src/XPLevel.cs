/// <summary>
/// XP threshold for a level, read from the JSON key "xp"; ConvertToJSON always throws
/// NotSupportedException.
/// </summary>
[System.Serializable]
public class XPLevel : IJSONEncodable, IJSONEntity
{
	public int xpRequired;
	
	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("xp", ref xpRequired);
	}
	
	public string ConvertToJSON()
	{
		throw new System.NotSupportedException();
	}
}
