/*
 * Holds the customisation catalogue: clothing and addon items sit in a private list, and outfits
 * and animations sit in public lists that carry lock state. All of them are filled from packs and
 * queried by monkey type. The outfit and animation queries first sort their list in place, then
 * drop locked items whose expiration has passed. LockAllItems, ApplyUnlockedItems and
 * CheckAchievementId change lock state, while Clear and RemoveItemsByMonkey empty the lists.
 * Textures and clips are loaded by name from the asset bundle stored at the monkey's index in
 * bundles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Wardrobe : MonoBehaviour
{
	public Shader shader;
	public List<OutfitItem> outfitItems = new List<OutfitItem>();
	public List<AnimationItem> animationItems = new List<AnimationItem>();
	/// <summary>
	/// Only AddWearableItemPack fills this list. It is read by the clothing, addon and id lookups,
	/// and as a private field it is not serialised with the component.
	/// </summary>
	private List<WearableItem> allItems = new List<WearableItem>();
	/// <summary>
	/// Indexed by monkey id in GetTextureByName and GetAnimationByName; an index outside 0 to 4 or
	/// an unset slot throws there.
	/// </summary>
	public AssetBundle[] bundles = new AssetBundle[5];

	public Wardrobe() // constructor
	{
	}

	public void Init()
	{
	}
	
	public List<ClothingItem> GetClothingItems(MonkeyType monkeyType, ItemType itemType)
	{
		List<ClothingItem> subset = new List<ClothingItem>();
		int count = this.allItems.Count;
		for (int i = 0; i < count; i++)
		{
			WearableItem wearableItem = this.allItems[i];
			if (wearableItem is ClothingItem && (wearableItem as ClothingItem).monkey == monkeyType && (wearableItem as ClothingItem).itemType == itemType)
			{
				subset.Add(wearableItem as ClothingItem);
			}
		}
		return subset;
	}
	
	public List<AddonItem> GetAddons(MonkeyType monkeyType)
	{
		List<AddonItem> subset = new List<AddonItem>();
		int count = this.allItems.Count;
		for (int i = 0; i < count; i++)
		{
			WearableItem wearableItem = this.allItems[i];
			if (wearableItem is AddonItem && (wearableItem as AddonItem).monkey == monkeyType)
			{
				subset.Add(wearableItem as AddonItem);
			}
		}
		return subset;
	}
	
	/// <summary>
	/// Searches clothing and addons only. The first match wins when ids repeat, and null is
	/// returned when nothing matches.
	/// </summary>
	public WearableItem GetWearableItemById(int id)
	{
		int count = this.allItems.Count;
		for (int i = 0; i < count; i++)
		{
			WearableItem wearableItem = this.allItems[i];
			if (wearableItem.id == id)
			{
				return wearableItem;
			}
		}
		return null;
	}
	
	public void OrderOutfits()
	{
		// Sorts by ascending orderWeight and breaks ties by name. For example, weights 1, 0, 1
		// named B, C, A end up as C, A, B.
		this.outfitItems.Sort(delegate(OutfitItem o1, OutfitItem o2)
		{
			if (o1.orderWeight == o2.orderWeight)
			{
				return o1.name.CompareTo(o2.name);
			}
			return o1.orderWeight.CompareTo(o2.orderWeight);
		});
	}

	public List<CustomisableItem> GetOutfits(MonkeyType monkeyType)
	{
		// Sorting reorders the shared outfitItems list itself, so any index into it that is held
		// elsewhere will shift.
		this.OrderOutfits();
		List<CustomisableItem> subset = new List<CustomisableItem>();
		int num = this.outfitItems.Count;
		for (int i = 0; i < num; i++)
		{
			OutfitItem outfitItem = this.outfitItems[i];
			if (outfitItem.monkey == monkeyType)
			{
				bool flag = true;
				// Only locked items with a positive expiration are time-checked, and unlocked
				// items always appear. expiration counts seconds from the Unix epoch in UTC, and
				// once that moment has passed the locked item is hidden.
				if (outfitItem.isLocked && outfitItem.expiration > 0)
				{
					DateTime currentGmtTime = DateTime.UtcNow;
					// UtcNow converts implicitly to a zero-offset DateTimeOffset, so both sides
					// are compared in UTC.
					DateTimeOffset expirationDate = new DateTimeOffset(1970, 01, 01, 0, 0, 0, 0, TimeSpan.Zero).AddSeconds(outfitItem.expiration);

					if(expirationDate < currentGmtTime)
					{
						flag = false;
					}
				}
				if (flag)
				{
					subset.Add(outfitItem);
				}
			}
		}
		return subset;
	}
	
	/// <summary>
	/// Outfits are searched before animations, so an id found in both returns the outfit.
	/// </summary>
	public CustomisableItem GetCustomiseableItemById(int id)
	{
		int count = this.outfitItems.Count;
		for (int i = 0; i < count; i++)
		{
			OutfitItem outfitItem = this.outfitItems[i];
			if (outfitItem.id == id)
			{
				return outfitItem;
			}
		}
		count = this.animationItems.Count;
		for (int i = 0; i < count; i++)
		{
			AnimationItem animationItem = this.animationItems[i];
			if (animationItem.id == id)
			{
				return animationItem;
			}
		}
		return null;
	}
	
	public void OrderAnimations()
	{
		this.animationItems.Sort(delegate(AnimationItem a1, AnimationItem a2)
		{
			if (a1.orderWeight == a2.orderWeight)
			{
				return a1.name.CompareTo(a2.name);
			}
			return a1.orderWeight.CompareTo(a2.orderWeight);
		});
	}

	public List<CustomisableItem> GetAnimations(MonkeyType monkeyType)
	{
		// Uses the same ordering and expiry rule as GetOutfits, applied to animations.
		this.OrderAnimations();
		List<CustomisableItem> subset = new List<CustomisableItem>();
		int num = this.animationItems.Count;
		for (int i = 0; i < num; i++)
		{
			AnimationItem animationItem = this.animationItems[i];
			if (animationItem.monkey == monkeyType)
			{
				bool flag = true;
				if (animationItem.isLocked && animationItem.expiration > 0)
				{
					DateTime currentGmtTime = DateTime.UtcNow;
					DateTimeOffset expirationDate = new DateTimeOffset(1970, 01, 01, 0, 0, 0, 0, TimeSpan.Zero).AddSeconds(animationItem.expiration);
					if(expirationDate < currentGmtTime)
					{
						flag = false;
					}
				}
				if (flag)
				{
					subset.Add(animationItem);
				}
			}
		}
		return subset;
	}

	/// <summary>
	/// Each added animation starts locked, and this also sets isLocked on the pack's entries.
	/// ApplyUnlockedItems or CheckAchievementId must run afterwards to open them again.
	/// </summary>
	public void AddAnimationPack(AnimationPack pack)
	{
		int count = pack.items.Length;
		for (int i = 0; i < count; i++)
		{
			pack.items[i].isLocked = true;
			this.animationItems.Add(pack.items[i]);
		}
	}

	/// <summary>
	/// Unlike AddAnimationPack, this keeps lock state as the pack has it. Nothing is deduplicated,
	/// so adding the same pack twice doubles its items.
	/// </summary>
	public void AddWearableItemPack(WearableItemPack pack)
	{
		int count = pack.clothing.Length;
		int addonCount = pack.addons.Length;
		for (int i = 0; i < count; i++)
		{
			this.allItems.Add(pack.clothing[i]);
		}
		for (int i = 0; i < addonCount; i++)
		{
			this.allItems.Add(pack.addons[i]);
		}
		count = pack.outfits.Length;
		for (int i = 0; i < count; i++)
		{
			this.outfitItems.Add(pack.outfits[i]);
		}
	}
	
	public AnimationItem GetAnimationItemById(int id)
	{
		int count = this.animationItems.Count;
		for (int i = 0; i < count; i++)
		{
			AnimationItem animationItem = this.animationItems[i];
			if (animationItem.id == id)
			{
				return animationItem;
			}
		}
		return null;
	}
	
	public void RemoveItemsByMonkey(int monkeyId)
	{
		// Walks from the end so that RemoveAt does not shift entries still to be checked. The
		// monkey enum's integer value is compared with monkeyId.
		for (int i = this.outfitItems.Count; i > 0; i--)
		{
			OutfitItem item = this.outfitItems[i-1];
			if ((int)item.monkey == monkeyId)
			{
				this.outfitItems.RemoveAt(i-1);
			}
		}
		
		for (int i = this.allItems.Count; i > 0; i--)
		{
			WearableItem item = this.allItems[i-1];
			if ((int)item.monkey == monkeyId)
			{
				this.allItems.RemoveAt(i-1);
			}
		}
		
		for (int i = animationItems.Count; i > 0; i--)
		{
			AnimationItem item = animationItems[i-1];
			if ((int)item.monkey == monkeyId)
			{
				this.animationItems.RemoveAt(i-1);
			}
		}
	}

	// pass in all the achievements
	public void CheckAchievements(List<Achievement> achievements)
	{
		// Unlocks the items for each completed achievement; the lists of changed items returned by
		// CheckAchievementId are dropped.
		foreach(var ach in achievements)
		{
			if (ach.IsComplete())
			{
				CheckAchievementId(ach.id);
			}
		}
	}

	// unlocks the locked items that cost the given achievement, returns those items
	public List<CustomisableItem> CheckAchievementId(int achId)
	{
		List<CustomisableItem> itemsModified = new List<CustomisableItem>();

		int numItems = outfitItems.Count;
		for(int i = 0; i < numItems; i++)
		{
			OutfitItem item = outfitItems[i];
			if (item.isLocked)
			{
				int numCosts = item.costs.Length;
				for(int j = 0; j < numCosts; j++)
				{
					ItemCost cost = item.costs[j];
					// An item with two costs naming the same achievement is added to the result
					// twice.
					if (cost.type == ItemCostType.ACHIEVEMENT && cost.val == achId)
					{
						item.isLocked = false;
						itemsModified.Add(item);
					}
				}
			}
		}
		numItems = animationItems.Count;
		for(int i = 0; i < numItems; i++)
		{
			AnimationItem item = animationItems[i];
			if (item.isLocked)
			{
				int numCosts = item.costs.Length;
				for(int j = 0; j < numCosts; j++)
				{
					ItemCost cost = item.costs[j];
					if (cost.type == ItemCostType.ACHIEVEMENT && cost.val == achId)
					{
						item.isLocked = false;
						itemsModified.Add(item);
					}
				}
			}
		}

		return itemsModified;
	}

	/// <summary>
	/// This only unlocks, and ids missing from the list keep their current state. To match the
	/// saved set exactly, LockAllItems has to run first.
	/// </summary>
	public void ApplyUnlockedItems(List<int> availableCustomisableItemIds)
	{
		int numItems = outfitItems.Count;
		for(int i = 0; i < numItems; i++)
		{
			OutfitItem item = outfitItems[i];
			if (availableCustomisableItemIds.Contains(item.id))
			{
				item.isLocked = false;
			}
		}

		numItems = animationItems.Count;
		for(int i = 0; i < numItems; i++)
		{
			AnimationItem item = animationItems[i];
			if (availableCustomisableItemIds.Contains(item.id))
			{
				item.isLocked = false;
			}
		}
	}

	/// <summary>
	/// Locks every outfit and animation, including ones with no cost; clothing and addons have no
	/// lock field.
	/// </summary>
	public void LockAllItems()
	{
		int numItems = outfitItems.Count;
		for(int i = 0; i < numItems; i++)
		{
			OutfitItem item = outfitItems[i];
			item.isLocked = true;
		}
		
		numItems = animationItems.Count;
		for(int i = 0; i < numItems; i++)
		{
			AnimationItem item = animationItems[i];
			item.isLocked = true;
		}
	}

	/// <summary>
	/// Leaves bundles and shader untouched.
	/// </summary>
	public void Clear()
	{
		allItems.Clear();
		outfitItems.Clear();
		animationItems.Clear();
	}
	
	public Texture GetTextureByName(int monkeyId, string texName)
	{
		// A name missing from the bundle returns null instead of attempting a load.
		if(bundles[monkeyId].Contains(texName))
			return bundles[monkeyId].Load(texName) as Texture;
		return null;
	}
	
	public AnimationClip GetAnimationByName(int monkeyId, string animName)
	{
		UnityEngine.Debug.Log("Wardrobe.GetAnimationByName(" + monkeyId + ", " + animName + ")");
		if(bundles[monkeyId].Contains(animName))
			return bundles[monkeyId].Load(animName) as AnimationClip;
		return null;
	}
}
