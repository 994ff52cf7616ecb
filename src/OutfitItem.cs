/*
 * A customisable item carrying two integer arrays: clothingItems and addonItems.
 */
using UnityEngine;

[System.Serializable]
public class OutfitItem : CustomisableItem {
	
	public int[] clothingItems;
	public int[] addonItems;	
}
