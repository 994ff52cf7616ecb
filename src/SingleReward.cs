/*
 * A serializable reward record of four integer amounts, filled from JSON by the keys amount1 to
 * amount4.
 */
using UnityEngine;

[System.Serializable]
public partial class SingleReward : IJSONEncodable, IJSONEntity {
	public int amount1;
	public int amount2;
	public int amount3;
	public int amount4;

	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("amount1", ref amount1);
		json.Get("amount2", ref amount2);
		json.Get("amount3", ref amount3);
		json.Get("amount4", ref amount4);
	}

	public string ConvertToJSON()
	{
		return string.Empty;
	}
}
