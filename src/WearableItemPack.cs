/*
 * Component whose three arrays AddWearableItemPack copies into the Wardrobe lists.
 */
using UnityEngine;

public class WearableItemPack : MonoBehaviour
{
	public ClothingItem[] clothing = new ClothingItem[0];

	public AddonItem[] addons = new AddonItem[0];

	public OutfitItem[] outfits = new OutfitItem[1];
}
