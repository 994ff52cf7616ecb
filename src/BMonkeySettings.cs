/*
 * Character settings read from JSON under short keys such as "n", "c", "v" and "cc". Only decoding
 * is supported, because ConvertToJSON throws.
 */
using System;

[System.Serializable]
public class BMonkeySettings : IJSONEncodable, IJSONEntity
{
    public string name;
    public int characterId;
	public int version;
	public string url;
	public int coinCost;
	public int gemCost;
	public int xpStart;
	
	[UnityEngine.HideInInspector]
	public bool isNew;
		
	public void PopulateFromJSON(JSONWrapper json)
	{
		json.Get("n", ref name);
		json.Get("c", ref characterId);
		// isNew is set when the incoming version is higher than the stored one, and it is never
		// cleared here. For example, a stored 2 and an incoming 3 mark the settings as new.
		int newestVersion = json.GetInt("v", 0);
		if(newestVersion > version)
		{
			isNew = true;
		}
		version = newestVersion;
		json.Get("url", ref url);
		json.Get("cc", ref coinCost);
		json.Get("gc", ref gemCost);
		json.Get("xp", ref xpStart);
	}
	
	public string ConvertToJSON()
	{
		throw new NotSupportedException();
	}
}
