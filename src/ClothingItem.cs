/*
 * A wearable item tied to one body area; EmptyClothingItem marks an empty area with id -1.
 */
using UnityEngine;

[System.Serializable]
public class ClothingItem : WearableItem {
	
	public ItemType itemType;
}

public class EmptyClothingItem : ClothingItem {
	public EmptyClothingItem(ItemType type)
	{
		itemType = type;		
		id = -1;
		name = "Empty";
	}
}
