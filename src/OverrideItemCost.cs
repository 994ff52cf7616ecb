/*
 * Decodes a price override for one item from JSON: its id, expiry and weight, plus whichever coin,
 * gem or achievement costs json.data contains. Each cost key found adds one ItemCost, always in
 * the order coins, gems, achievement, so costs holds zero to three entries. Encoding is not
 * supported, because ConvertToJSON throws.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class OverrideItemCost : IJSONEncodable, IJSONEntity
{	
	public int itemId;	
	public ItemCost[] costs;
	public int expiration;
	public int weight;
	
	public void PopulateFromJSON(JSONWrapper json)
	{
		List<ItemCost> itemCosts = new List<ItemCost>();
		json.Get("id", ref itemId);	
		json.Get("exp", ref expiration);
		json.Get("weight", ref weight);
		
		if(json.data.Contains("coins"))
		{
			ItemCost itemCost = new ItemCost();
			itemCost.type = ItemCostType.COINS;
			itemCost.val = json.GetInt("coins", 0);
			itemCosts.Add(itemCost);
		}
		if(json.data.Contains("gems"))
		{
			ItemCost itemCost = new ItemCost();
			itemCost.type = ItemCostType.GEMS;
			itemCost.val = json.GetInt("gems", 0);
			itemCosts.Add(itemCost);			
		}				
		if(json.data.Contains("ach"))
		{
			ItemCost itemCost = new ItemCost();
			itemCost.type = ItemCostType.ACHIEVEMENT;
			itemCost.val = json.GetInt("ach", 0);
			itemCosts.Add(itemCost);
		}

		// When none of the three keys is present, costs becomes an empty array rather than null.
		costs = new ItemCost[itemCosts.Count];
		for(int i = 0; i < itemCosts.Count; i++)
		{
			costs[i] = itemCosts[i];
		}
	}
		
	public string ConvertToJSON()
	{
		throw new NotSupportedException();		
	}
}
