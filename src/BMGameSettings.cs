/*
 * Keeps, as a lazily built singleton, the index of the monkey the player has selected and the
 * index of the last selected monkey that was unlocked. Both are read from PlayerPrefs on first use
 * and written back on every selection change. Lookups index PlayerProfile's monkeys array, so
 * stored indices must stay within its length.
 */
using UnityEngine;

public class BMGameSettings {

    private static BMGameSettings instance;
    public int currentSelectedMonkey;
    public int lastSelectedAvailableMonkey;

    public BMGameSettings() {
    }

    public static BMGameSettings GetInstance() {
        if (instance == null) {
            instance = new BMGameSettings();
            instance.Init();
        }
        return instance;
    }

    private void Init() {
        GetStoredProfile();
    }

    /// <summary>
    /// A locked monkey still becomes current, but lastSelectedAvailableMonkey is left alone, so
    /// GetCurrentAvailableMonkey keeps returning the last unlocked pick.
    /// </summary>
    public void UpdateCurrentSelectedMonkey(int newMonkey) {
        if (PlayerProfile.GetInstance().monkeys[newMonkey].isUnlocked) {
            lastSelectedAvailableMonkey = newMonkey;
        }
        currentSelectedMonkey = newMonkey;
        SetStoredProfile();
    }

    public MonkeyProfile GetCurrentMonkey() {
        return PlayerProfile.GetInstance().monkeys[currentSelectedMonkey];
    }

    public MonkeyProfile GetCurrentAvailableMonkey() {
        return PlayerProfile.GetInstance().monkeys[lastSelectedAvailableMonkey];
    }

    private void GetStoredProfile() {
        currentSelectedMonkey = PlayerPrefs.GetInt("curMonkey", 0);
        lastSelectedAvailableMonkey = PlayerPrefs.GetInt("lastAvailMonkey", 0);
    }

    private void SetStoredProfile() {
        PlayerPrefs.SetInt("curMonkey", currentSelectedMonkey);
        PlayerPrefs.SetInt("lastAvailMonkey", lastSelectedAvailableMonkey);
    }
}
