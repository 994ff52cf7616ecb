/*
 * Persistent hub for character data, item costs and rewards, taken from the Jungle prefab in
 * Resources on the first GetInstance call. That first call also subscribes handlers for settings
 * updates, remote actions, daily bonuses and earned offer currency, so those events reach it only
 * after something has asked for the instance. Settings updates refresh the new-character flag and
 * apply item cost overrides. Reward handlers add to the player's coins, gems or energy and open an
 * alert. LoadCharacterAssetBundles downloads bundles for characters marked new, swaps them into
 * the wardrobe and keeps a progress bar updated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jungle : MonoBehaviour 
{
	private static Jungle instance;
	
	public BMonkeySettings[] allMonkeySettings = new BMonkeySettings[5];
	public Wardrobe wardrobe;
	public AILevel[] aiLevels = new AILevel[3];
	
	public GlobalObjectData shotgun;
	public GlobalObjectData mace;
	public GlobalObjectData shield;
	public GlobalObjectData blowPipe;
	public GlobalObjectData blowDart;
	public GlobalObjectData gatlingGun;
	public GlobalObjectData banana;
	
	public string debugStr = "";
	
	[HideInInspector] public bool isNewCharacterDataAvailable = false;
	
	public JungleAndroidSubTarget androidSubTarget;
	
	public bool isLite = false;
	
	/// <summary>
	/// Takes the Jungle component straight from the loaded prefab asset without instantiating it,
	/// so its fields are the prefab's serialized values; the wardrobe init, event subscriptions and
	/// offer manager setup happen only on this first call.
	/// </summary>
	public static Jungle GetInstance ()
	{
		if (instance == null) {
			GameObject junglePF = Resources.Load ("Jungle", typeof (GameObject)) as GameObject;
			instance = junglePF.GetComponent <Jungle> ();
			
			instance.wardrobe.Init ();
			
			GameSettings.gameSettingsUpdated += instance.OnGameSettingsUpdated;
			RemoteActionManager.onRemoteAction += instance.OnRemoteAction;
			DailyBonusManager.onDailyBonusTriggered += instance.OnDailyBonusTriggered;
			
			TapjoyManager.GetInstance().Init(3, false);
			TapjoyManager.onCurrencyEarnedEvent += instance.OnCurrencyEarnedEvent;
			
			DontDestroyOnLoad (junglePF);
		}
		return instance;
	}
	
	public void OnDailyBonusTriggered (DailyBonus bonus)
	{
		// ENERGY is the starting value, so any type string other than the three cases below also
		// shows as an energy bonus.
		DailyBonusType bonusType = DailyBonusType.ENERGY;
		
		switch (bonus.type) {
			case "energy":
				bonusType = DailyBonusType.ENERGY;
				break;
				
			case "coins":
				bonusType = DailyBonusType.COINS;
				break;
				
			case "gems":
				bonusType = DailyBonusType.GEMS;
				break;
		}

		AlertDailyBonusMenuParams p = new AlertDailyBonusMenuParams();
		p.type = bonusType;
		p.amount = bonus.amount;
		(WindowManager2.GetInstance("Alerts")).OpenWindowOverlay("AlertDailyBonusMenu", p);
	}
	
	public void OnCurrencyEarnedEvent (string currencyID, int amount)
	{
		Debug.Log("OnCurrencyEarnedEvent - currencyID:" + currencyID + ", amount:" + amount);
		Debug.Log("---PlayerProfile.GetInstance().gems.tapjoyID:" + PlayerProfile.GetInstance().gems.tapjoyID);
		Debug.Log("---PlayerProfile.GetInstance().energy.tapjoyID:" + PlayerProfile.GetInstance().energy.tapjoyID);
		
		// The currency ID is compared against each wallet's ID in turn; if none match, nothing is
		// added, but the award alert still opens as COINS with the given amount.
		DailyBonusType type = DailyBonusType.COINS;
		
		if (PlayerProfile.GetInstance().coins.tapjoyID == currencyID) {
			type = DailyBonusType.COINS;
			PlayerProfile.GetInstance().coins.AddAmount(amount);
		} else if (PlayerProfile.GetInstance().gems.tapjoyID == currencyID) {
			type = DailyBonusType.GEMS;
			PlayerProfile.GetInstance().gems.AddAmount(amount);
		} else if (PlayerProfile.GetInstance().energy.tapjoyID == currencyID) {
			type = DailyBonusType.ENERGY;
			PlayerProfile.GetInstance().energy.AddAmount(amount);
		}
		
		AlertAwardedMenuParams p = new AlertAwardedMenuParams();
		p.type = type;
		p.rewardAmount = amount;
		(WindowManager2.GetInstance("Alerts")).OpenWindowOverlay("AlertAwardedMenu", p);
	}
	
	/// <summary>
	/// Returns the index of the first level whose xpRequired exceeds xp, or the last index once
	/// every threshold is met. With thresholds 0, 100, 250: xp 120 steps past 0 and 100 and stops
	/// at 250, returning 2; xp 300 reaches the last entry and also returns 2. The array must be
	/// non-empty.
	/// </summary>
	public int GetXPLevel(int xp) 
	{
		XPLevel[] xpLevels = GameSettings.instance.definition.xpLevels;
		
		int i = 0;
		while (xp >= xpLevels[i].xpRequired) {
			if (i < xpLevels.Length - 1) {
				i++;
			} else {
				//finish
				break;
			}
		}

		return i;
	}
	/// <summary>
	/// Returns the last rank whose requiredScore is at or below score. With thresholds 0, 500,
	/// 1000: score 600 stops at index 2 and returns ranks[1]; score 1200 reaches the end, the extra
	/// i++ makes i 3, and it returns ranks[2]. The score must meet the first rank's requiredScore,
	/// since ranks[i-1] is read.
	/// </summary>
	public Rank GetRankLevel(int score) {
		Rank[] ranks = GameSettings.instance.definition.rankLevels;
		
		int i = 0;
		while (score >= ranks[i].requiredScore) {
			if (i < ranks.Length - 1) {
				i++;
			} else {
				//finish
				i++;
				break;
			}
		}
		return ranks[i-1];
	}
	
	/// <summary>
	/// Runs on each settings update. It refreshes the new-character flag, lets an open main menu
	/// re-check for updates, and applies item cost overrides.
	/// </summary>
	private void OnGameSettingsUpdated () 
	{
		Debug.Log("Jungle.OnGameSettingsUpdated");
		
		isNewCharacterDataAvailable = CheckCharacterAssetBundles();
		
		if (WindowManager2.GetInstance().currentWindow != null && WindowManager2.GetInstance().currentWindow is MainMenu) {
			(WindowManager2.GetInstance().currentWindow as MainMenu).CheckForNewUpdates();
		}
		
		UpdateItemCosts();
	}
	
	/// <summary>
	/// Override entries whose itemId is not in the wardrobe are skipped. Costs and orderWeight are
	/// always overwritten, while an expiration of 0 leaves the item's existing expiration in place.
	/// </summary>
	public void UpdateItemCosts() {
		int numItems = GameSettings.instance.definition.overrideCosts.Length;
		for (int i = 0; i < numItems; i++) {
			OverrideItemCost ic = GameSettings.instance.definition.overrideCosts[i];
			CustomisableItem item = wardrobe.GetCustomiseableItemById(ic.itemId);
			if (item != null) {
				item.costs = ic.costs;
				if (ic.expiration != 0) { item.expiration = ic.expiration; }
				item.orderWeight = ic.weight;
			}
		}
	}
	
	private void OnRemoteAction (RemoteAction action)
	{
		Debug.Log ("---action.type:" + action.type);
		Debug.Log ("---action.payload:" + action.payload);
		// Currency payloads must parse as an int, or nothing is added; action types not listed
		// here are ignored.
		switch (action.type) {
			case "web":
				EtceteraAndroid.showWebView (string.Empty, action.payload);
				break;
			case "coins":
				int numC = 0;
				bool rC = int.TryParse(action.payload, out numC);
				if (rC) {
					PlayerProfile.GetInstance ().coins.AddAmount (numC);
				}
				break;
			case "gems":
				int numG = 0;
				bool rG = int.TryParse(action.payload, out numG);
				if (rG) {
					PlayerProfile.GetInstance ().gems.AddAmount (numG);
				}
				break;
			case "energy":
				int numE = 0;
				bool rE = int.TryParse(action.payload, out numE);
				if (rE) {
					PlayerProfile.GetInstance ().energy.AddAmount (numE);
				}
				break;
			case "chartboost":
				ChartBoostManager.GetInstance().ShowMoreApps();
				break;
			case "chartboostinter":
				ChartBoostManager.GetInstance().ShowInterstitial(action.payload);
				break;
			case "external":
				Application.OpenURL(action.payload);
				break;
		}
	}
	
	/// <summary>
	/// The "monkeys" read fills the field, which is then immediately replaced by the definition's
	/// own allMonkeySettings array, so the result reflects that array. Returns true if at least one
	/// entry has isNew set.
	/// </summary>
	public bool CheckCharacterAssetBundles () {
		GameSettings.instance.definition.data.Get<BMonkeySettings>("monkeys", ref allMonkeySettings);
		allMonkeySettings = GameSettings.instance.definition.allMonkeySettings;
		
		bool isNew = false;
		for (int i = 0; i < allMonkeySettings.Length; i++) {
			if (allMonkeySettings[i].isNew == true) {
				isNew = true;
			}
		}
		
		return isNew;
	}
	
	/// <summary>
	/// Coroutine that splits the bar span evenly across new characters. With 2 items, startVal 0.5
	/// and barFactor 0.4, each is 0.5; the second download at 50% gives per 0.75 and a bar value of
	/// 0.8, and on completion per 1 gives 0.9.
	/// </summary>
	public IEnumerator LoadCharacterAssetBundles (UIMaskQuad progBar, float startVal, float barFactor) {
		Debug.Log ("Jungle.LoadCharacterAssetBundles()");
		
		bool isNew = CheckCharacterAssetBundles ();
		
		if (isNew) {
			int len = allMonkeySettings.Length;
			Queue<BMonkeySettings> itemQueue = new Queue<BMonkeySettings> ();
			
			for (int i = 0; i < len; i++) {
				if (allMonkeySettings[i].isNew == true) {
					itemQueue.Enqueue (allMonkeySettings[i]);
				}
			}
			
			int count = 0;
			float each = 1f / itemQueue.Count;
			BMonkeySettings nextItem;
			float per;
			while (itemQueue.Count > 0) {
				nextItem = itemQueue.Dequeue ();
				
				string tempData = "";
				bool isResetting = false;
				// A character with a loaded bundle has its outfit data saved and its outfit
				// cleared, then the bundle is unloaded with its assets so the new download can
				// replace them.
				if (wardrobe.bundles[nextItem.characterId] != null) {
					isResetting = true;
					tempData = Cave.GetInstance().monkeyList[nextItem.characterId].mainOutfit.GetData();
					Cave.GetInstance().monkeyList[nextItem.characterId].mainOutfit.Clear(false);
					wardrobe.bundles[nextItem.characterId].Unload(true);
				}
				wardrobe.RemoveItemsByMonkey(nextItem.characterId);
				
				// Swaps every "[platform]" token in the URL for "Standalone", so
				// ".../[platform]/a" becomes ".../Standalone/a".
				string[] stringSeparators = new string[] {"[platform]"};
				string[] urlP = nextItem.url.Split(stringSeparators, System.StringSplitOptions.None);
				string url = string.Join("Standalone", urlP);
				Debug.Log("---url:" + url);
				
				// A random query value is appended on each request, and nextItem.version is passed
				// as the cache version.
				WWW www = WWW.LoadFromCacheOrDownload (url + "?rnd=" + UnityEngine.Random.Range(0,999999), nextItem.version);
				
				while (!www.isDone) {
					per = (count * each) + (each * www.progress);
					progBar.UpdateValue (startVal + (per * barFactor));
					yield return null;
				}
				
				per = (count * each) + each;
				progBar.UpdateValue (startVal + (per * barFactor));
				
				// On error, isNew stays true for this item, so the recheck after the loop still
				// reports new data and the item is queued again on the next run.
				if (www.error != null) {
					Debug.Log ("   error:" + www.error);
				} else {
					Debug.Log ("   success:" + www.assetBundle);
					
					wardrobe.bundles[nextItem.characterId] = www.assetBundle;
					WearableItemPack pack = (www.assetBundle.mainAsset as GameObject).GetComponent<WearableItemPack> ();
					if (pack != null) {
						debugStr += "AddWearableItemPack - pack:" + pack.name + "\n";
						wardrobe.AddWearableItemPack (pack);
					}
					
					AnimationPack animationPack = (www.assetBundle.mainAsset as GameObject).GetComponent<AnimationPack> ();
					if (animationPack != null) {
						wardrobe.AddAnimationPack (animationPack);
					}
					
					nextItem.isNew = false;
					
					if (isResetting) {
						Cave.GetInstance().monkeyList[nextItem.characterId].SetBaseTexture();
					}
					
					// tempData is filled only when a previous bundle existed. The selected
					// character is refreshed now, and the others are flagged to refresh later.
					if (tempData != "") {
						Cave.GetInstance ().monkeyList[nextItem.characterId].mainOutfit.LoadData (tempData);
						if (nextItem.characterId == BMGameSettings.GetInstance().currentSelectedMonkey) {
							Cave.GetInstance ().monkeyList[nextItem.characterId].RefreshCharacter ();
						} else {
							PlayerProfile.GetInstance().monkeys[nextItem.characterId].isNeedingRefresh = true;
						}
					}
				}
				
				count++;
			}
			
			isNewCharacterDataAvailable = CheckCharacterAssetBundles();
		} else {
			yield break;
		}
	}
}

/// <summary>
/// Pairs a prefab with the body part it attaches under.
/// </summary>
[System.Serializable]
public class GlobalObjectData
{
	public GameObject prefab;
	public BodyPart parent;
}
