/*
 * A singleton that owns the player's currencies, monkey profiles, achievement manager and list of
 * unlocked customisable item ids. It stores the item list in PlayerPrefs and exchanges everything
 * with the remote user service through PopulateFromJSON and ConvertToJSON. Init builds the
 * currencies and monkeys, loads the stored items, then hooks change events. A currency change
 * calls Sync at once, while a monkey change only sets a flag that CheckQueuedSync later turns into
 * a Sync. Sync does nothing while isPopulatingFromGamenet is set, and logging out resets the
 * in-memory state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZenroRa;

public class PlayerProfile : IJSONEncodable {

    public int played; // no currency needed -- not connected
    public int won; // no currency needed -- not connected
    public int rating; // no currency needed.. not connected
    public int streak; // no currency needed.. not connected
    public int kills; // no currency needed.. not connected
    public int damageDealt; // no currency needed.. not connected
    public Currency coins;
    public Currency gems1;
    public Currency gems2;
    public Currency energy;
    public MonkeyProfile[] monkeys = new MonkeyProfile[NetConsts.MAX_PLAYERS+1];
	public List<int> availableCustomisableItemIds = new List<int>();

    public AchievementManager achievementManager;

    private static PlayerProfile instance;
    private int dataId = 1;
    public string debugStr = string.Empty;
    private string _username = "YOU";
    private bool isPopulatingFromGamenet;
    private bool isQueuedSync;
    private bool isGiveInfiniteEnergy;

    public PlayerProfile() {
    }

    public static PlayerProfile GetInstance() {
        if (instance == null) {
            instance = new PlayerProfile();
            instance.Init();
        }
        return instance;
    }

    private void Init() {
        
        // A one-time check: the first run that finds check1 at 0 looks at doneCaveIntro and, if it
        // is 1, grants the energy and sets the persistent hI flag. check1 is then set to 1, so
        // later launches skip this block.
        int check1 = PlayerPrefs.GetInt("check1", 0);
        
        isGiveInfiniteEnergy = false;
        
        if (check1 == 0) {
            int doneCaveIntro = PlayerPrefs.GetInt("doneCaveIntro", 0);
            if (doneCaveIntro == 1) {
                isGiveInfiniteEnergy = true;
                PlayerPrefs.SetInt("hI", 1);
            }
            PlayerPrefs.SetInt("check1", 1);
        }
        
        Debug.Log("---isGiveInfiniteEnergy:" + isGiveInfiniteEnergy);
        
        
        coins = new Currency((int)GameSettings.instance.definition.startCoins);
        coins.dataId = 1;
        // The delegate reads the amount when it is invoked, so the placeholder always shows the
        // current value.
        ReflectiveStrings.Add("[Coins]", delegate() {
            return coins.GetAmount().ToString();
        });

        for (int i = 0; i < monkeys.Length; ++i) {
            // Monkey i uses PlayerPrefs dataId 3+i, so monkey 2 reads key "data5_5".
            // allMonkeySettings needs at least monkeys.Length entries.
            monkeys[i] = new MonkeyProfile(i, 3 + i, GameSettings.instance.definition.allMonkeySettings[i].xpStart);
        }

        gems1 = new Currency((int)GameSettings.instance.definition.startGems1);
        gems1.dataId = 11;
        // purchase ID for tapjoy gems 1
        gems1.tapjoyID = "YOUR_TAPJOY_GEMS_PURCHASE_ID";
        ReflectiveStrings.Add("[Gems]", delegate() {
            return gems1.GetAmount().ToString();
        });

        gems2 = new Currency((int)GameSettings.instance.definition.startGems2);
        gems2.dataId = 12;
        ReflectiveStrings.Add("[Gems2]", delegate() {
            return gems2.GetAmount().ToString();
        });

        int startEnergy = (int)GameSettings.instance.definition.startEnergy;
        // With the hI flag or the one-time grant, energy starts at 999999, which IsInfiniteEnergy
        // counts as infinite. The SetAmount call below applies the same amount again after
        // construction.
        if (PlayerPrefs.GetInt("hI", 0) == 1 || isGiveInfiniteEnergy) {
            startEnergy = 999999;
        }

        energy = new Currency(startEnergy);
        if (PlayerPrefs.GetInt("hI", 0) == 1 || isGiveInfiniteEnergy) {
            energy.SetAmount(999999, true);
        }
        energy.dataId = 13;
        // purchase id for tapjoy energy
        energy.tapjoyID = "YOUR_TAPJOY_ENERGY_PURCHASE_ID";
        ReflectiveStrings.Add("[Energy]", delegate() {
            return energy.GetAmount().ToString();
        });

        // The change handlers are attached only after the amounts and stored items are set up, so
        // those initial writes never reach OnUpdateCurrency or OnUpdateMonkey. PlayerPrefs.Save at
        // the end flushes the check flags written above.
        GetStoredProfile();

        coins.onUpdateAmount += OnUpdateCurrency;
        gems1.onUpdateAmount += OnUpdateCurrency;
        gems2.onUpdateAmount += OnUpdateCurrency;
        energy.onUpdateAmount += OnUpdateCurrency;

        for (int i = 0; i < monkeys.Length; ++i) {
            monkeys[i].onUpdated += OnUpdateMonkey;
        }

        achievementManager = AchievementManager.GetInstance();

        DallenexClientAPI.OnUserLoginStateChange += OnUserLoginStateChange;

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Any currency change tries to sync at once. The amounts and instant flag are not used.
    /// </summary>
    private void OnUpdateCurrency(int oldAmount, int newAmount, bool isInstant) {
        Sync();
    }

    /// <summary>
    /// Only marks a sync as pending, so several monkey changes in a row lead to a single Sync when
    /// CheckQueuedSync next runs.
    /// </summary>
    private void OnUpdateMonkey() {
        isQueuedSync = true;
    }

    // called via a coroutine
    public void CheckQueuedSync() {
        // Kept queued while a sync is in flight, which would ignore this one.
        if (isQueuedSync && !isPopulatingFromGamenet) {
            isQueuedSync = false;
            Sync();
        }
    }

    private void OnUserLoginStateChange(DallenexClientAPI.LoginChangeState change, User user) {
        if (change == DallenexClientAPI.LoginChangeState.LOGGED_OUT) {
            // Only a logout resets the profile. Other login changes are ignored.
            Reset();
        }
    }

    private void Reset() {
        // All of this is in memory only. availableCustomisableItemIds is cleared, but its
        // PlayerPrefs key is not rewritten here.
        coins.ResetAmount();
        gems1.ResetAmount();
        gems2.ResetAmount();
        energy.ResetAmount();
        for (int i = 0; i < monkeys.Length; ++i) {
            monkeys[i].Reset();
        }
		availableCustomisableItemIds.Clear();
		Jungle.GetInstance().wardrobe.LockAllItems();

        achievementManager.Reset();
    }

	/// <summary>
	/// Ids already in the list are skipped. The list is then saved, which also attempts a Sync.
	/// </summary>
	public void AddAvailableCustomisableItems(List<CustomisableItem> newItems) {
        
		foreach (CustomisableItem newItem in newItems) {
			if (!availableCustomisableItemIds.Contains(newItem.id)) {
				availableCustomisableItemIds.Add(newItem.id);
			}
		}

        SetStoredProfile();
    }

    private bool GetStoredProfile() {
        // With dataId 1 the key is "data11". It uses the same double-base64 wrapping as
        // MonkeyProfile, with different wrapper characters.
        string storedData = PlayerPrefs.GetString("data1" + dataId, string.Empty);
		if (storedData != string.Empty) {
			Encoding encoding = System.Text.Encoding.UTF8;
			byte[] decodedData = System.Convert.FromBase64String(storedData);
			string checkStr = encoding.GetString(decodedData);
			byte[] decodedData2 = System.Convert.FromBase64String(checkStr.Substring(1, checkStr.Length - 2));
			string checkStr2 = encoding.GetString(decodedData2);
			string dataStr = checkStr2.Substring(0, checkStr2.Length - 1);
			string[] data = dataStr.Split(',');
		
			// The saved string ends with a comma, so the last piece is empty and the loop stops
			// before it. Example: "4,9," splits to 4, 9 and "", adding 4 and 9. Non-numeric pieces
			// and ids already present are skipped.
			for (int i = 0; i < data.Length - 1; i++) {
                
				if (data[i] != string.Empty) {
					int newItemId = 0;
					bool isValid = int.TryParse(data[i], out newItemId);
					if (isValid) {
						if (!availableCustomisableItemIds.Contains(newItemId)) {
							availableCustomisableItemIds.Add(newItemId);
                        }
					}
				}
			}
			return true;
		}
		return false;
    }

    private void SetStoredProfile() {
		string availableCustomisableItemStr = string.Empty;
		for (int i = 0, availableCustomisableItemIdsLen = availableCustomisableItemIds.Count; i < availableCustomisableItemIdsLen; i++) {
			// Every id is followed by a comma, so [4, 9] gives "4,9," and then "4,9,*" before
			// encoding.
			availableCustomisableItemStr = availableCustomisableItemStr + availableCustomisableItemIds[i] + ",";
		}
		Encoding encoding = System.Text.Encoding.UTF8;
		string dataStr = availableCustomisableItemStr + "*";	
		byte[] encodedData = encoding.GetBytes(dataStr);
		string check = System.Convert.ToBase64String(encodedData); // first encode to get our begin and ending
		encodedData = encoding.GetBytes("y" + check + "c");
		string check2 = System.Convert.ToBase64String(encodedData); // second encode to get the right beginning and ending
		PlayerPrefs.SetString("data1" + dataId, check2);
     
        Sync();
    }

    private void ClearEverything() {
        for (int i = 0; i < 10; ++i) {
            PlayerPrefs.DeleteKey("data1" + i);
        }
    }

    #region Data stuff

    /// <summary>
    /// The flag doubles as an in-flight guard. It is set here and cleared when the request
    /// completes, failed or not, or at the end of PopulateFromJSON. While it is set, further calls
    /// do nothing.
    /// </summary>
    public void Sync() {

        // if we're in the middle of populating the data from Gamenet, we don't want to do this here
        if (!isPopulatingFromGamenet && DallenexClientAPI.instance != null && DallenexClientAPI.instance.isLoggedIn) {
            isPopulatingFromGamenet = true;
            JobManager.instance.StartCoroutine(DoSync());
        }
    }

    private IEnumerator DoSync() {
        // so that objets that refresh later don't get overwritten
        yield return new WaitForSeconds(.1f);

        DallenexClientAPI.instance.HandleRequest<SyncUserRequest, SyncUserRequestResult>(new SyncUserRequest(), OnSyncComplete);
    }

    private void OnSyncComplete(SyncUserRequest request, SyncUserRequestResult result, RequestState state) {
        Debug.Log("OnSyncComplete - result:" + result);
        isPopulatingFromGamenet = false;
    }

    #endregion

    public bool IsInfiniteEnergy() {
        // Any amount above 99999 counts as infinite, which covers the 999999 grant from Init.
        return (energy.GetAmount() > 99999);
    }

    // using a property for now cos we're not sure if we will keep name transfer system
    public string username {
        get {
            // A logged-in user sees the account name. Otherwise the locally set name is used,
            // "YOU" by default. The setter changes only the local name, which is hidden while
            // logged in.
            if (DallenexClientAPI.instance != null) {
                if (DallenexClientAPI.instance.isLoggedIn) {
                    return DallenexClientAPI.instance.userManager.localUser.username;
                }
                return _username;

            }
            return _username;
        }
        set {
            _username = value;
        }
    }

    public Currency gems {
        get {
            return gems1;
        }

    }



    #region IJSONEncodable implementation
    public void PopulateFromJSON(JSONWrapper json) {
        Debug.Log("PlayerProfile.PopulateFromJSON - json:" + json.ToString());
        // With the flag set, any Sync triggered by the SetAmount calls below does nothing. This
        // also clears the guard of a sync already in flight once the flag is reset further down.
        isPopulatingFromGamenet = true;
        // no currency needed for these values
        json.Get("played", ref played);
        json.Get("won", ref won);
        json.Get("rating", ref rating);
        json.Get("streak", ref streak);
        json.Get("kills", ref kills);
        json.Get("damage_dealt", ref damageDealt);

        // A missing key keeps the current amount as the default.
        coins.SetAmount(json.GetInt("coins", coins.GetAmount()), true);
        gems1.SetAmount(json.GetInt("gems1", gems1.GetAmount()), true);
        gems2.SetAmount(json.GetInt("gems2", gems2.GetAmount()), true);
        energy.SetAmount(json.GetInt("energy", energy.GetAmount()), true);

        string achievementsStr = json.GetString("achievements", string.Empty);
        if (achievementsStr.Length > 0) {
            string[] achievements = achievementsStr.Split(',');
            achievementManager.UpdateAchievements(achievements);
        }

	
		string customisableItemsStr = json.GetString("unlocked_items", string.Empty);
        
		// A new list replaces the old one, so the server's item ids fully replace the local ones.
		// int.Parse throws on a non-numeric entry, unlike the TryParse used when loading from
		// PlayerPrefs.
		availableCustomisableItemIds = new List<int>();
		if (customisableItemsStr.Length > 0) {
			string[] customisableItems = customisableItemsStr.Split(',');
            for (int i = 0, customisableItemsLen = customisableItems.Length; i < customisableItemsLen; ++i) {
				availableCustomisableItemIds.Add(int.Parse(customisableItems[i]));
            }
        }

        for (int i = 0; i < monkeys.Length; ++i) {
            MonkeyProfile mp = monkeys[i];
            // Server keys are 1-based, so monkeys[0] reads the monkey1_ keys. Missing keys give
            // locked, 10 xp, empty outfit data and celebration 0.
            mp.Populate(json.GetInt("monkey" + (i+1) + "_unlocked", 0) == 1, 
                json.GetInt("monkey" + (i+1) + "_xp", 10), 
                json.GetString("monkey" + (i+1) + "_data", string.Empty),
                json.GetInt("monkey" + (i + 1) + "_celebration", 0));
        }
        // Cleared before the wardrobe calls, so any Sync they cause is no longer blocked.
        isPopulatingFromGamenet = false;
        
		Jungle.GetInstance ().wardrobe.ApplyUnlockedItems (availableCustomisableItemIds);
		
		Jungle.GetInstance().wardrobe.CheckAchievements(achievementManager.achievements);
    }

    public string ConvertToJSON() {

        Debug.Log("PlayerProfile.ConvertToJSON");

        // The JSON is built by hand, and string values are quoted without escaping, so outfit data
        // and item lists must not contain quotes.
        string output = "{";
        output += "\"coins\":" + coins.GetAmount() + ",";
        output += "\"gems1\":" + gems1.GetAmount() + ",";
        output += "\"gems2\":" + gems2.GetAmount() + ",";
        output += "\"energy\":" + energy.GetAmount() + ",";

        // convert achievements to a server-readable format
        output += "\"achievements\":\"" + achievementManager.ExportAchievements() + "\",";

        // convert customisable items to server-readable format
		string customisableItemsStr = string.Empty;
		// Ids are joined without a trailing comma, so [4, 9] gives "4,9", the form
		// PopulateFromJSON splits.
		for (int i = 0; i < availableCustomisableItemIds.Count; ++i) {
			if (customisableItemsStr != string.Empty) {
				customisableItemsStr += ",";
            }
            
            
			customisableItemsStr += availableCustomisableItemIds [i];
		}
			
		output += "\"unlocked_items\":\"" + customisableItemsStr + "\",";

        // Only monkeys 0 to 4 are written, under the 1-based keys monkey1 to monkey5 that
        // PopulateFromJSON reads. The last field has no trailing comma.
        output += "\"monkey1_unlocked\":" + (monkeys[0].isUnlocked ? 1 : 0) + ",";
        output += "\"monkey2_unlocked\":" + (monkeys[1].isUnlocked ? 1 : 0) + ",";
        output += "\"monkey3_unlocked\":" + (monkeys[2].isUnlocked ? 1 : 0) + ",";
        output += "\"monkey4_unlocked\":" + (monkeys[3].isUnlocked ? 1 : 0) + ",";
        output += "\"monkey5_unlocked\":" + (monkeys[4].isUnlocked ? 1 : 0) + ",";

        output += "\"monkey1_xp\":" + monkeys[0].xp + ",";
        output += "\"monkey2_xp\":" + monkeys[1].xp + ",";
        output += "\"monkey3_xp\":" + monkeys[2].xp + ",";
        output += "\"monkey4_xp\":" + monkeys[3].xp + ",";
        output += "\"monkey5_xp\":" + monkeys[4].xp + ",";

        output += "\"monkey1_data\":\"" + monkeys[0].outfit.GetData() + "\",";
        output += "\"monkey2_data\":\"" + monkeys[1].outfit.GetData() + "\",";
        output += "\"monkey3_data\":\"" + monkeys[2].outfit.GetData() + "\",";
        output += "\"monkey4_data\":\"" + monkeys[3].outfit.GetData() + "\",";
        output += "\"monkey5_data\":\"" + monkeys[4].outfit.GetData() + "\",";

        output += "\"monkey1_celebration\":" + monkeys[0].celebration + ",";
        output += "\"monkey2_celebration\":" + monkeys[1].celebration + ",";
        output += "\"monkey3_celebration\":" + monkeys[2].celebration + ",";
        output += "\"monkey4_celebration\":" + monkeys[3].celebration + ",";
        output += "\"monkey5_celebration\":" + monkeys[4].celebration + "";

        output += "}";
        Debug.Log("JSON:" + output);
        return output;
    }
    #endregion
}
