
/// <summary>
/// Describes one tracking event: campaign and interaction IDs, nine parameters sent as px1 to px9,
/// an optional endpoint url and an enabled flag, filled from JSON keys with the same short names.
/// RawplotItemDefinition adds the name that tracking lookups match against.
/// </summary>
[System.Serializable]
public class RawplotItem : IJSONEntity {
	public int campaignID = -1;
	public int interactionID = -1;
	
	public string stringParamOne = string.Empty;
	public string stringParamTwo = string.Empty;
	public string stringParamThree = string.Empty;
	public string stringParamFour = string.Empty;
	public string stringParamFive = string.Empty;
	
	/// <summary>
	/// Stored as text. Rawplot runs these through ReflectiveStrings.GetValue, just like the string
	/// parameters.
	/// </summary>
	public string intParamOne = "0";
	public string intParamTwo = "0";
	public string intParamThree = "0";
	public string intParamFour = "0";

	public string url = string.Empty;

	public bool enabled = true;

	/// <summary>
	/// Both IDs start at -1, so an item that never receives either ID stays invalid and Track skips
	/// it.
	/// </summary>
	public bool IsValid () {
		return campaignID != -1 && interactionID != -1 && enabled;
	}
	
	public virtual void PopulateFromJSON (JSONWrapper json) {
		json.Get("campaignID", ref campaignID);
		json.Get("interactionID", ref interactionID);
		json.Get("px1", ref stringParamOne);
		json.Get("px2", ref stringParamTwo);
		json.Get("px3", ref stringParamThree);
		json.Get("px4", ref stringParamFour);
		json.Get("px5", ref stringParamFive);
		json.Get("px6", ref intParamOne);
		json.Get("px7", ref intParamTwo);
		json.Get("px8", ref intParamThree);
		json.Get("px9", ref intParamFour);
		json.Get("enabled", ref enabled);
		json.Get("url", ref url);
	}
}

public class RawplotItemDefinition : RawplotItem {
	public string name = string.Empty;
	
	public override void PopulateFromJSON (JSONWrapper json) {
		base.PopulateFromJSON(json);
		json.Get("name", ref name);
	}
}
