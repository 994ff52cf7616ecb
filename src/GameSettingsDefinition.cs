/*
 * Holds game-wide settings with inline defaults and overwrites them from a JSON string kept under
 * the player-prefs key "RawSettingsJSON". UpdateJSON(string) records the string in editorRaw and
 * on a prefs-backed wrapper, then calls the parameterless UpdateJSON. That overload rebuilds the
 * wrapper, parses its current value and hands off to UpdatePartialJSON, which copies keys into the
 * fields. When no stored string is found, data wraps an empty settings object and the fields keep
 * their prior values. data stays null until UpdateJSON first runs, so readers of data depend on
 * that call having happened.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameSettingsDefinition
{
	public int playerPrefsVersion;
	
	public int purchaseMode = 0; // initial starting mode
	
	public bool isMultiplayerEnabled = true;
	public string multiplayerDisableMessage = "Monkey repairs, back soon!";
	public int multiplayerLiteCount; // matchmaking maximum battles, amount of battles which show up in lite first
	
	public string helpURL = "http://www.renrorel.com";
	public string mpIP = "203.0.113.10"; //multiplayer server ip
	public bool areHintsEnabled = true;
	public int tileSelectMode; // 0 = click, 1 = mouse over
	
	public int straightToMultiplayer;
	
	public int dailyBonusMaxDays = 5;
	public bool isDailyFirst;
	public DailyBonusDef[] dailyBonuses = new DailyBonusDef[5];
	
	/// <summary>
	/// Each Default* field pairs a key name, which matches the field name, with a fallback value;
	/// UpdatePartialJSON does not read any of them from the JSON.
	/// </summary>
	public DefaultInt startCoins = new DefaultInt() {name = "startCoins", defaultedValue = 200 };
	public DefaultInt startGems1 = new DefaultInt() { name = "startGems1", defaultedValue = 10 };
	public DefaultInt startGems2 = new DefaultInt() { name = "startGems2", defaultedValue = 10 };
	public DefaultInt startEnergy = new DefaultInt() {name = "startEnergy", defaultedValue = 5 };
	
	public BMonkeySettings[] allMonkeySettings = new BMonkeySettings[5];
	
	public XPLevel[] xpLevels = new XPLevel[10];
	public Rank[] rankLevels = new Rank[10];
	
	public SingleReward[] singleRewards = new SingleReward[3];
	
	public OverrideItemCost[] overrideCosts = new OverrideItemCost [100];
	
	public DefaultFloat timeBetweenAlerts = new DefaultFloat() { name = "timeBetweenAlerts", defaultedValue = 30.0f };
	public DefaultFloat timeBetweenMatchingAlerts = new DefaultFloat() { name = "timeBetweenMatchingAlerts", defaultedValue = 900 };
	
	public DefaultInt defaultImpressionAlertCount = new DefaultInt() { name = "defaultImpressionAlertCount", defaultedValue = 3 };
	public DefaultInt defaultAlertMaxCount = new DefaultInt() { name = "defaultAlertMaxCount", defaultedValue = 1 };
	public DefaultBool alertsEnabled = new DefaultBool() { name = "alertsEnabled" };

	public DefaultBool tapJoyEnabled = new DefaultBool() { name = "tapJoyEnabled", defaultedValue = true };
	public DefaultBool playHavenEnabled = new DefaultBool() { name = "playHavenEnabled", defaultedValue = true };
	public DefaultBool FAADEnabled = new DefaultBool() { name = "FAADEnabled", defaultedValue = true };
	public DefaultBool urbanAirshipEnabled = new DefaultBool() { name = "urbanAirshipEnabled", defaultedValue = true };
	public DefaultString moreGamesURL = new DefaultString() { name = "moreGamesURL", defaultedValue = "itms-apps://itunes.com/apps/renrorel" };
	public DefaultString currentNews = new DefaultString() { name = "currentNews", defaultedValue = "" };
	
	public DefaultBool showFeaturedTapjoyPopup = new DefaultBool() { name = "showFeaturedTapjoyPopup", defaultedValue = true };
	public DefaultBool chartboostEnabled = new DefaultBool() { name = "chartboostEnabled", defaultedValue = true };
	
	public DefaultBool rawplotEnabled = new DefaultBool() { name = "rawplotEnabled", defaultedValue = false };
	public DefaultInt rawplotCampaignID = new DefaultInt() { name = "rawplotCampaignID", defaultedValue = -1 };
	public DefaultInt rawplotViewInteractionID = new DefaultInt() { name = "rawplotViewInteractionID", defaultedValue = -1 };
	
	/// <summary>
	/// Rebuilt from the same key on every UpdateJSON call, with editorRaw as its second constructor
	/// argument; editorRaw is hidden in the inspector but still serialized because it is public.
	/// </summary>
	private DefaultedPlayerPrefString raw = null;
	[HideInInspector] public string editorRaw = null;
	
	private JSONWrapper _data;
	public JSONWrapper data {
		get {
			return _data;
		}
	}
	
	/// <summary>
	/// editorRaw is set first because the parameterless overload builds a fresh wrapper from
	/// editorRaw; the wrapper created here, with current and defaultValue both set to the string,
	/// is replaced by that call.
	/// </summary>
	public virtual void UpdateJSON (string jsonString) {
		editorRaw = jsonString;
		raw = new DefaultedPlayerPrefString("RawSettingsJSON", editorRaw);
		raw.current = jsonString; // bit hacky?
		raw.defaultValue = jsonString;

		UpdateJSON ();
	}

	public void UpdateJSON () {
		raw = new DefaultedPlayerPrefString ("RawSettingsJSON", editorRaw);
		// Installed before the check so data is non-null after any call, including the early
		// return below.
		_data = new JSONWrapper ("{\"settings\":{}}");
		
		// A null or empty stored string leaves every field untouched and leaves data holding the
		// empty settings object.
		if (raw.current == null || raw.current.Length == 0) {
			GeekLog.Log<GameSettingsDefinition> ("UpdateJSON() - no current");
			return;
		}
		
		// Wraps the prefs-backed object itself rather than a string copy of it.
		_data = new JSONWrapper (raw);
		
		UpdatePartialJSON();
	}
	
	/// <summary>
	/// Scalar fields are passed by ref to Get. Array fields are replaced by the typed Get result
	/// cast with as, which gives null whenever that result is not the expected array type.
	/// allMonkeySettings goes through the generic ref overload instead.
	/// </summary>
	private void UpdatePartialJSON () {
		_data.Get ("playerPrefsVersion", ref playerPrefsVersion);
		_data.Get ("purchaseMode", ref purchaseMode);
		_data.Get ("isMultiplayerEnabled", ref isMultiplayerEnabled);
		_data.Get ("multiplayerDisableMessage", ref multiplayerDisableMessage);
		_data.Get ("multiplayerLiteCount", ref multiplayerLiteCount);
		_data.Get ("helpURL", ref helpURL);
		_data.Get ("mpIP", ref mpIP);
		_data.Get ("areHintsEnabled", ref areHintsEnabled);
		_data.Get ("tileSelectMode", ref tileSelectMode);
		_data.Get ("straightToMultiplayer", ref straightToMultiplayer);
		_data.Get ("dailyBonusMaxDays", ref dailyBonusMaxDays);
		dailyBonuses = _data.Get ("dailyBonuses", typeof(DailyBonusDef)) as DailyBonusDef[];
		_data.Get<BMonkeySettings>("allMonkeySettings", ref allMonkeySettings);
		xpLevels = _data.Get ("xpLevels", typeof(XPLevel)) as XPLevel[];
		rankLevels = _data.Get ("rankLevels", typeof(Rank)) as Rank[];
		// Marks the last rank as final, when the JSON holds any.
		if (rankLevels != null && rankLevels.Length > 0)
			rankLevels[rankLevels.Length - 1].isFinalRank = true;
		singleRewards = _data.Get ("singleRewards", typeof(SingleReward)) as SingleReward[];
		// The JSON key here is itemCosts, not the field name.
		overrideCosts = _data.Get ("itemCosts", typeof(OverrideItemCost)) as OverrideItemCost[];
	}
	
}
