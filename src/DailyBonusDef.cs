/// <summary>
/// Weighted daily-bonus definition read from JSON keys that match its field names. The daily bonus
/// manager draws entries by weight and rolls amounts with integer Random.Range, so each max is
/// exclusive.
/// </summary>
[System.Serializable]
public class DailyBonusDef : IJSONEncodable, IJSONEntity
{
	public string type;
	public int startMin;
	public int startMax;
	public int seqMin;
	public int seqMax;
	public int weight;

	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("type", ref type);
		json.Get("startMin", ref startMin);
		json.Get("startMax", ref startMax);
		json.Get("seqMin", ref seqMin);
		json.Get("seqMax", ref seqMax);
		json.Get("weight", ref weight);
	}
	
	public string ConvertToJSON()
	{
		return string.Empty;
	}
}
