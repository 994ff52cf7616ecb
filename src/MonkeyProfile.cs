/*
 * Holds one monkey's unlock flag, XP, outfit and celebration id, and persists them under a
 * PlayerPrefs key built from dataId and dataVersion. The constructor loads any stored copy.
 * Unlock, GainXP, UpdateCelebration and outfit updates rewrite that key and raise onUpdated.
 * Populate and Reset change fields without calling SetStoredProfile themselves.
 */
using UnityEngine;
using System;
using System.Text;

public class MonkeyProfile {
    public int id;
    public bool isUnlocked;
    public bool isNeedingRefresh;
    public int xp;
    public Outfit outfit;
    public int celebration;
    private int dataId;
    public int startXP = 20;
    private int dataVersion = 5;

    public MonkeyProfile(int id, int dataId, int startXP) {
        this.id = id;
        this.dataId = dataId;
        this.startXP = startXP;
        outfit = new Outfit();
        outfit.onUpdated += OnOutfitUpdated;

        // When stored data is present it sets the unlock flag, outfit, celebration and xp. The id
        // 0 check runs after it, so the first monkey stays unlocked whatever was stored.
        GetStoredProfile();

        // make first monkey always available
        if (id == 0) {
            isUnlocked = true;
        }
    }

    public event Action onUpdated;

    public void Reset() {
        // isNeedingRefresh records whether the monkey was unlocked before the reset. Afterwards
        // only id 0 remains unlocked.
        isNeedingRefresh = isUnlocked;
        isUnlocked = id == 0;
        xp = startXP;
        outfit.Clear(false);
    }

    // usually populated from gamenet
    public void Populate(bool isUnlocked, int xp, string data, int celebration) {

        // do not overwrite unlocked state if it's the first monkey
        if (id != 0) {
            this.isUnlocked = isUnlocked;
        }

        // This uses the final unlock state, so for id 0, which is always unlocked, it is always
        // true.
        isNeedingRefresh = this.isUnlocked;

        this.xp = xp;

        outfit.LoadData(data);

        this.celebration = celebration;
    }

    private void OnOutfitUpdated() {

        SetStoredProfile();
    }

    public void Unlock() {
        isUnlocked = true;
        SetStoredProfile();
    }

    // return the total xp we have
    public int GainXP(int amount) {
        xp += amount;

        SetStoredProfile();

        return xp;
    }

    // returns string[] with id, outfit data and celebration animation
    public string[] GetCharData() {
        
        string[] data = new string[3];
        // Entry 0 is the id as text. Entry 2 falls back to an empty string when the wardrobe has
        // no animation item for the celebration id.
        data[0] = id + string.Empty;
        data[1] = outfit.GetData();

        AnimationItem celebrationAnimationItem = Jungle.GetInstance().wardrobe.GetAnimationItemById(celebration);
        if (celebrationAnimationItem != null) {
            data[2] = celebrationAnimationItem.animName;
        } else {
            data[2] = string.Empty;
        }

        return data;
    }

    public void UpdateCelebration(int newCelebrationId) {

        celebration = newCelebrationId;

        SetStoredProfile();
    }

    private bool GetStoredProfile() {
        // With dataId 3 and dataVersion 5 the key is "data3_5".
        string storedData = PlayerPrefs.GetString("data" + dataId + "_" + dataVersion, string.Empty);
        if (storedData.Length > 0) {
            Encoding encoding = System.Text.Encoding.UTF8;
            byte[] decodedData = System.Convert.FromBase64String(storedData);
            string checkStr = encoding.GetString(decodedData);
            // This reverses SetStoredProfile: decode once, strip one wrapper character from each
            // end, decode again, then drop the trailing marker. A malformed stored value makes
            // FromBase64String or int.Parse throw.
            byte[] decodedData2 = System.Convert.FromBase64String(checkStr.Substring(1, checkStr.Length - 2));
            string checkStr2 = encoding.GetString(decodedData2);
            string dataStr = checkStr2.Substring(0, checkStr2.Length - 1);

            // Fields split on '$' in the order unlocked, outfit, celebration, xp, so outfit data
            // must not contain '$' or the later fields shift.
            string[] data = dataStr.Split('$');

            isUnlocked = data[0] == "1";

            outfit.LoadData(data[1]);

            celebration = int.Parse(data[2]);

            xp = int.Parse(data[3]);

            return true;
        }
        return false;
    }

    private void SetStoredProfile() {
        // Example: an unlocked monkey with outfit data "X", celebration 2 and xp 40 gives
        // "1$X$2$40". A "*" is appended, the result is base64 encoded, wrapped as "b…a" and
        // encoded again.
        string dataStr = (isUnlocked ? 1 : 0) + "$" + outfit.GetData() + "$" + celebration + "$" + xp;
        Encoding encoding = System.Text.Encoding.UTF8;
        string checkedStr = dataStr + "*";
        byte[] encodedData = encoding.GetBytes(checkedStr);
        string check = System.Convert.ToBase64String(encodedData);
        encodedData = encoding.GetBytes("b" + check + "a");
        string check2 = System.Convert.ToBase64String(encodedData);

        PlayerPrefs.SetString("data" + dataId + "_" + dataVersion, check2);

        // Raised after every save. PlayerProfile listens and marks a sync as pending.
        if (onUpdated != null) {
            onUpdated();
        }
    }

    private void ClearStoredProfile() {
        PlayerPrefs.DeleteKey("data" + dataId + "_" + dataVersion);
    }
}
