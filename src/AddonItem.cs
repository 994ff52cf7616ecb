/*
 * Defines a wearable addon with a prefab and body-part anchor, plus an empty "None" item with id
 * -1.
 */
using UnityEngine;

[System.Serializable]
public class AddonItem : WearableItem
{
	public GameObject prefab;
	public BodyPart parentNode;

	public AddonItem() :base()
	{
		
	}
}

public class EmptyAddonItem : AddonItem
{
	public EmptyAddonItem()
	{
		id = -1;
		name = "None";
	}
}
