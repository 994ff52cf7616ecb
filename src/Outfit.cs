/*
 * Holds a character's clothing by area (head, torso, legs and feet) plus addon items, along with
 * the spawned addon GameObjects. Each mutator fires onUpdated, except while LoadData runs. GetData
 * writes the outfit as id^colour entries separated by '`'. LoadData rebuilds the lists from that
 * text by looking up each id in the wardrobe. The item lists and activeAddons are separate, and
 * only Clear(true) touches both.
 */
using UnityEngine;
using System.Collections.Generic;

public class Outfit {

    /// <summary>
    /// True only inside LoadData. OnUpdated checks it, so a whole load raises no onUpdated event,
    /// not even one at the end.
    /// </summary>
    private bool isLoading = false;

    public List<ClothingItem> headItems = new List<ClothingItem>();
    public List<ClothingItem> torsoItems = new List<ClothingItem>();
    public List<ClothingItem> legsItems = new List<ClothingItem>();
	public List<ClothingItem> feetItems = new List<ClothingItem>();
	public List<AddonItem> addons = new List<AddonItem>();
    public event System.Action onUpdated;
    
    /// <summary>
    /// Spawned GameObjects for addons, kept apart from the addons data list; only AddActiveAddon,
    /// DestroyActiveAddons and the show and hide loops use it.
    /// </summary>
    public List<GameObject> activeAddons = new List<GameObject>();

    /// <summary>
    /// activeAddons is ignored here, so an outfit that has spawned addon objects but no item data
    /// still counts as empty.
    /// </summary>
    public bool isEmpty
    {
        get
        {
            if (headItems.Count == 0 && torsoItems.Count == 0 && legsItems.Count == 0 &&
                feetItems.Count == 0 && addons.Count == 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Replaces whatever the item's area held with this single item. An itemType outside the four
    /// areas changes nothing but still fires onUpdated.
    /// </summary>
    public void SetItem(ClothingItem item)
    {
        switch (item.itemType)
        {
            case ItemType.HEAD:
                headItems.Clear();
                headItems.Add(item);
                break;
            case ItemType.TORSO:
                torsoItems.Clear();
                torsoItems.Add(item);
                break;
            case ItemType.LEGS:
                legsItems.Clear();
                legsItems.Add(item);
                break;
            case ItemType.FEET:
                feetItems.Clear();
                feetItems.Add(item);
                break;
        }

        OnUpdated();
    }

    /// <summary>
    /// Stacks the item in its area unless List.Contains already finds it there by the item's
    /// Equals.
    /// </summary>
    public void AddItem(ClothingItem item)
    {
		Debug.Log("Outfit.AddItem - id:"+item.id+", name:"+item.name);
        switch (item.itemType)
        {
            case ItemType.HEAD:
                if (!headItems.Contains(item))
                    headItems.Add(item);
                break;
            case ItemType.TORSO:
                if (!torsoItems.Contains(item))
				torsoItems.Add(item);
                break;
            case ItemType.LEGS:
                if (!legsItems.Contains(item))
				legsItems.Add(item);					
                break;
            case ItemType.FEET:
                if (!feetItems.Contains(item))
				feetItems.Add(item);
                break;
        }

        OnUpdated();
    }

    public void ResetArea(ItemType type)
    {
        switch (type)
        {
            case ItemType.HEAD:
                headItems.Clear();
                break;
            case ItemType.TORSO:
                torsoItems.Clear();
                break;
            case ItemType.LEGS:
                legsItems.Clear();
                break;
            case ItemType.FEET:
                feetItems.Clear();
                break;
        }

        OnUpdated();
    }

    /// <summary>
    /// The order is feet, legs, torso, head and then addons, which is the same order GetData
    /// writes.
    /// </summary>
    public List<WearableItem> GetAllWearableItems()
    {
        List<WearableItem> allItems = new List<WearableItem>();
        foreach (ClothingItem item in feetItems)
        {
            allItems.Add(item);
        }
        foreach (ClothingItem item in legsItems)
        {
            allItems.Add(item);
        }
        foreach (ClothingItem item in torsoItems)
        {
            allItems.Add(item);
        }
        foreach (ClothingItem item in headItems)
        {
            allItems.Add(item);
        }
        foreach (AddonItem addon in addons)
        {
            allItems.Add(addon);
        }

        return allItems;
    }
	
	public void SetAddon(AddonItem addon)
	{
		addons.Clear();
		addons.Add(addon);
		OnUpdated();
	}	
			
	public AddonItem GetAddon()
	{
		if(addons.Count > 0)
			return addons[0];
		
		return null;
	}
	
	public void AddAddon(AddonItem addon)
	{
		addons.Add(addon);
		OnUpdated();
	}

	public void RemoveAddon(AddonItem addon)
	{
		addons.Remove(addon);
		OnUpdated();
	}
	
	public void RemoveAddons()
	{
		addons.Clear();
		OnUpdated();
	}
	
	/// <summary>
	/// Clears the four clothing lists without firing onUpdated itself; the closing RemoveAddons
	/// fires it once. Spawned addon objects are destroyed only when isUpdateAddons is true.
	/// </summary>
	public void Clear(bool isUpdateAddons)
    {        
        headItems.Clear();
        torsoItems.Clear();
        legsItems.Clear();
        feetItems.Clear();
		if(isUpdateAddons)
			DestroyActiveAddons();				
				
		RemoveAddons();		
    }

    public void AddActiveAddon(GameObject gameObj)
    {
        activeAddons.Add(gameObj);
    }

    public void ShowActiveAddons()
    {
        for (int i = 0; i < activeAddons.Count; i++)
        {
            activeAddons[i].renderer.enabled = true;
        }
    }

    public void HideActiveAddons()
    {
        for (int i = 0; i < activeAddons.Count; i++)
        {
            activeAddons[i].renderer.enabled = false;
        }
    }

    /// <summary>
    /// Unity destroys the objects at the end of the frame, but the list is emptied straight away.
    /// </summary>
    public void DestroyActiveAddons()
    {
        for (int i = 0; i < activeAddons.Count; i++)
        {
            MonoBehaviour.Destroy(activeAddons[i]);
        }
        activeAddons.Clear();
    }

    void OnUpdated()
    {
        if (!isLoading && onUpdated != null)
            onUpdated();
    }

	/// <summary>
	/// Splits the text on '`'. The trailing separator that GetData writes leaves an empty last
	/// entry, which LoadData skips.
	/// </summary>
	public void LoadData(string data)
    {
	   LoadData(data.Split('`'));
    }

	public void LoadData(string[] dataList)
    {
        isLoading = true;
		// The first item loaded into an area replaces what it held; later ones join it, as
		// AddItem and AddAddon stacked them.
		List<ItemType> loadedAreas = new List<ItemType>();
		bool isAddonLoaded = false;
		int dataCount = dataList.Length;
		for(int i = 0; i < dataCount; i++)
        {
			string wearableItemData = dataList[i].Trim();

			if(wearableItemData != string.Empty)
			{
				// Only the part before the first '^' is parsed as the id, and the colour part is
				// not applied here. For example, "12^0" loads item 12.
				string[] wearableData = wearableItemData.Split('^');
      
				int id = -1;
				// An entry is skipped silently if its id does not parse or if the wardrobe returns
				// no item for it.
				bool isValid = int.TryParse(wearableData[0], out id);
				if(isValid)
				{
					WearableItem item = Jungle.GetInstance().wardrobe.GetWearableItemById(id);
					
					if(wearableData.Length > 1)
					{
					}

					if(item != null)
					{
						// This is an exact type comparison, so subclasses of ClothingItem or
						// AddonItem do not match these branches.
						if(item.GetType() == typeof(ClothingItem))
						{
							ClothingItem clothingItem = item as ClothingItem;
							if(loadedAreas.Contains(clothingItem.itemType))
								AddItem(clothingItem);
							else
								SetItem(clothingItem);
							loadedAreas.Add(clothingItem.itemType);
						}
						else if (item.GetType() == typeof(AddonItem))
						{                                   
							if(isAddonLoaded)
								AddAddon(item as AddonItem);
							else
								SetAddon(item as AddonItem);
							isAddonLoaded = true;
						}
					}
				}
			}
        }
        isLoading = false;
    }

    //formatted as 'item1id^colour`item2id^colour`'
    public string GetData()
    {
        // The colour is written as r·255·255 + g·255 + b, computed on floats. For example, id 7
        // with colour (1,0,0) writes "7^65025`", and Color.clear writes "7^0`".
        string data = string.Empty;
        foreach (ClothingItem item in feetItems)
        {
            data += item.id + "^" + (item.colour != Color.clear ? (item.colour.r * 255 * 255 + item.colour.g * 255 + item.colour.b) : 0) + "`" ;
        }
        foreach (ClothingItem item in legsItems)
        {
		     data += item.id + "^" + (item.colour != Color.clear ? (item.colour.r * 255 * 255 + item.colour.g * 255 + item.colour.b) : 0) + "`";
		}
        foreach (ClothingItem item in torsoItems)
        {
		     data += item.id + "^" + (item.colour != Color.clear ? (item.colour.r * 255 * 255 + item.colour.g * 255 + item.colour.b) : 0) + "`";
				}
        foreach (ClothingItem item in headItems)
        {
		     data += item.id + "^" + (item.colour != Color.clear ? (item.colour.r * 255 * 255 + item.colour.g * 255 + item.colour.b) : 0) + "`";
        }
        foreach (AddonItem addon in addons)
        {
		     data += addon.id + "^" + (addon.colour != Color.clear ? (addon.colour.r * 255 * 255 + addon.colour.g * 255 + addon.colour.b) : 0) + "`";
        }
	
		return data;
    }
}
