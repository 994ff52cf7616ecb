/*
 * Keeps the game's achievement list, saves each entry's percentage in PlayerPrefs and reacts when
 * an entry completes. Init builds the list, subscribes to each entry's onUpdated and then loads
 * saved percentages without raising events. Recording sets an achievement to 100, either at once
 * or through a queue that ProcessRecordedAchievements flushes. The resulting event opens an alert,
 * unlocks wardrobe items tied to the id, and saves the whole list again. Lookups index the list by
 * the type's integer value, so an entry's list position must equal its id.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour {

	private static AchievementManager instance;
	
	public List<Achievement> achievements = new List<Achievement>();
	public Material blackMaterial;

	/// <summary>
	/// Suffix of the PlayerPrefs key, which gives the key "data2".
	/// </summary>
	private int dataId = 2;
	/// <summary>
	/// Types recorded with isQueue true wait here until ProcessRecordedAchievements runs;
	/// duplicates do no harm because an unchanged percent raises no event.
	/// </summary>
	private List<AchievementType> recordQueue = new List<AchievementType>();

	void Awake () {
		if (instance == null) {
			instance = this;
		}
		// Init runs on each Awake, including when GetInstance adds the component, because
		// AddComponent triggers Awake immediately.
		Init();		
	}
	
	public static AchievementManager GetInstance()
	{
		if (instance == null) {
			GameObject obj = new GameObject("AchievementManager");
			instance = obj.AddComponent<AchievementManager>();
			DontDestroyOnLoad(obj);
		}
		return instance;
	}

	/// <summary>
	/// Entries must be added in the enum's value order, because GetAchievement, UpdateAchievement
	/// and the stored data all index this list by id.
	/// </summary>
	private void Init() {	
		achievements.Add( new Achievement(AchievementType.TRAINING_COMPLETE, "Training Done", "Complete Battle Training", 0));
		achievements.Add( new Achievement(AchievementType.FIRST_WIN, "First Win", "Win a Battle", 0));
		achievements.Add( new Achievement(AchievementType.FIRST_KILL, "First Kill", "Finish off your first opponent", 0));
		achievements.Add( new Achievement(AchievementType.DOUBLE_KILL, "Double Kill", "Finish off two opponents in one move", 0));
		achievements.Add( new Achievement(AchievementType.TRIPLE_KILL, "Triple Kill", "Finish off three opponents in one move", 0));
		achievements.Add( new Achievement(AchievementType.UNTOUCHABLE, "Untouchable", "Win a Battle without losing any health", 0));
		achievements.Add( new Achievement(AchievementType.COMEBACK_KING, "Comeback King", "Win a Battle after being below 5% health", 0));
		achievements.Add( new Achievement(AchievementType.UNDERDOG, "Underdog", "Win a Battle against 3 higher ranked opponents", 0));
		achievements.Add( new Achievement(AchievementType.LUCKY_STREAK, "Lucky Streak", "Win 5 Battle Offs in a row", 0));
		achievements.Add( new Achievement(AchievementType.UNLUCKY_STREAK, "Unlucky Streak", "Lose 5 Battle Offs in a row", 0));
		achievements.Add( new Achievement(AchievementType.HOT_STREAK_1, "Hot Streak I", "Win 3 multiplayer Battles in a row", 0));
		achievements.Add( new Achievement(AchievementType.HOT_STREAK_2, "Hot Streak II", "Win 5 multiplayer Battles in a row", 0));
		achievements.Add( new Achievement(AchievementType.HOT_STREAK_3, "Hot Streak III", "Win 7 multiplayer Battles in a row", 0));
		achievements.Add( new Achievement(AchievementType.HOT_STREAK_4, "Hot Streak IV", "Win 10 multiplayer Battles in a row", 0));
		achievements.Add( new Achievement(AchievementType.HOT_STREAK_5, "Hot Streak V", "Win 15 multiplayer Battles in a row", 0));
		achievements.Add( new Achievement(AchievementType.NINJA, "Ninja", "Stay hidden for 10 turns in a row", 0));
		achievements.Add( new Achievement(AchievementType.PWNED, "Pwned", "Kill yourself with a Meteor strike", 0));
		achievements.Add( new Achievement(AchievementType.SURVIVOR, "Survivor", "Win a Battle without healing", 0));
		achievements.Add( new Achievement(AchievementType.EARLY_BATH, "Early Bath", "Get killed on the first turn", 0));
		achievements.Add( new Achievement(AchievementType.SHOCKWAVE_WIN, "Shockwave Win", "Win a Battle with a Shockwave", 0));
		achievements.Add( new Achievement(AchievementType.SHOTGUN_WIN, "Shotgun Win", "Win a Battle using a Shotgun", 0));
		achievements.Add( new Achievement(AchievementType.MACE_WIN, "Mace Win", "Win a Battle with a Mace", 0));
		achievements.Add( new Achievement(AchievementType.LIGHTNING_WIN, "Lightning Win", "Win a Battle with a Lightning strike", 0));
		achievements.Add( new Achievement(AchievementType.METEOR_WIN, "Meteor Win", "Win a Battle with a Meteor", 0));
		achievements.Add( new Achievement(AchievementType.BANANA_BOMBS_WIN, "Banana Win", "Win a battle with Banana Bombs", 0));
		achievements.Add( new Achievement(AchievementType.SMACKDOWN_WIN, "Smackdown Win", "Win a battle with a Smackdown", 0));
		achievements.Add( new Achievement(AchievementType.GATLING_GUN_WIN, "Gatling Win", "Win a battle with the Gatling Gun", 0));
		achievements.Add( new Achievement(AchievementType.BATTLE_CHAMP, "Battle Champ", "Be a Battle Champ!", 0));


		// Add Listeners
		int count = achievements.Count;
		for (int i = 0; i < count; i++) {
			Achievement achievement = achievements[i];
			if (achievement != null) {
				achievement.onUpdated += OnAchievementUpdated;
			}
		}

		// Loading happens after the listeners are attached, but with triggerUpdate false, so
		// restored achievements raise no alerts and cause no save.
		GetStoredAchievements();
	}

	private void Load(int[] dataList) {
		int count = dataList.Length;
		for (int i = 0; i < count; i++) {
			achievements[i].UpdatePercent(dataList[i], false);
		}
	}
	
	public void RecordAchievement(AchievementType type) {
		RecordAchievement(type, false);
	}

	public void RecordAchievement(AchievementType type, bool isQueue) {
		Debug.Log("AchievementManager.RecordAchievement - type:"+type);

		// When Jungle reports isLite, nothing is recorded or queued.
		if (!Jungle.GetInstance().isLite) {
			if (isQueue) {
				recordQueue.Add(type);
			} else {
				UpdateAchievement(type, 100);
			}
		}
	}

	/// <summary>
	/// Each queued type is set to 100 in recording order and the queue is then emptied; an entry
	/// that is already complete produces no second alert.
	/// </summary>
	public void ProcessRecordedAchievements() {
		for (int i = 0; i < recordQueue.Count; i++) {
			UpdateAchievement(recordQueue[i], 100);
		}
		recordQueue.Clear();
	}

	/// <summary>
	/// Setting the same percent again does nothing; a change fires OnAchievementUpdated, which
	/// saves the list.
	/// </summary>
	public void UpdateAchievement(AchievementType type, int percent) {
		Achievement ach = achievements[(int)type];
		ach.UpdatePercent(percent, true);
	}

	/// <summary>
	/// Runs for any percent change, not only for completion. The list is saved in either case,
	/// while the alert and the wardrobe unlock happen only at 100.
	/// </summary>
	private void OnAchievementUpdated(Achievement achievement, bool isComplete) {
		if (isComplete) {
			WindowManager2.GetInstance("AchievementAlerts", -4).QueueWindow("AchievementAlertMenu", new AchievementAlertMenuParams{achievement = achievement});
			// Wardrobe items tied to this achievement id are added to the player profile only when
			// the wardrobe returns some.
			List<CustomisableItem> items = Jungle.GetInstance().wardrobe.CheckAchievementId(achievement.id);
			if (items.Count > 0) {
				PlayerProfile.GetInstance().AddAvailableCustomisableItems(items);
			}
		}
		SetStoredAchievements();
	}

	public Achievement GetAchievement(AchievementType type) {
		return achievements[(int)type];
	}

	public int GetTotalAchievements() {
		return achievements.Count;
	}

	public int GetAchievementsCompleted() {
		int count = achievements.Count;
		int completed = 0;
		for (int i = 0; i < count; i++) {
			Achievement achievement = achievements[i];
			if (achievement.IsComplete()) {
				completed++;
			}
		}
		return completed;
	}

	/// <summary>
	/// Accepts the ids produced by ExportAchievements, already split on commas. Each id that parses
	/// and is below the list count is marked complete silently, with no alert and no wardrobe
	/// unlock. Strings that fail to parse are skipped, and the list is saved once at the end.
	/// </summary>
	public void UpdateAchievements(string[] dataStr) {
		int length = dataStr.Length;
		for (int i = 0; i < length; i++) {
			int result = 0;
			bool wasParsed = int.TryParse(dataStr[i], out result);
			if (wasParsed && result < achievements.Count) {
				achievements[result].UpdatePercent(100, false);
			}
		}
		SetStoredAchievements();
	}

	/// <summary>
	/// Builds a comma-separated list of complete ids; for example, entries 0 and 3 complete give
	/// "0,3". Returns an empty string when no entry is complete.
	/// </summary>
	public string ExportAchievements() {
		string exportStr = string.Empty;
		for (int i = 0; i < achievements.Count; i++) {
			if (achievements[i].IsComplete()) {
				if (exportStr != string.Empty) {
					exportStr += ",";
				}
				exportStr += achievements[i].id;
			}
		}
		return exportStr;
	}

	/// <summary>
	/// Sets every percent to 0 without events and without saving, so the stored data keeps the old
	/// values until the next save.
	/// </summary>
	public void Reset() {
		int count = achievements.Count;
		for (int i = 0; i < count; i++) {
			Achievement ach = achievements[i];
			ach.UpdatePercent(0, false);
		}
	}
	
	/// <summary>
	/// Reverses SetStoredAchievements in these steps: Base64-decode, drop the one-character wrapper
	/// on each side, Base64-decode again, drop the trailing "*", then split on '$'. Returns false
	/// and leaves percentages unchanged when the key is absent or empty.
	/// </summary>
	bool GetStoredAchievements() {
		string achievementData = PlayerPrefs.GetString("data"+dataId, string.Empty);
		if (achievementData != string.Empty) {
		
			// Decode
			System.Text.Encoding encoding = System.Text.Encoding.UTF8;
			var bytes = System.Convert.FromBase64String(achievementData);
			var wrappedText = encoding.GetString(bytes);
			var anotherBytes = System.Convert.FromBase64String(wrappedText.Substring(1, wrappedText.Length - 2));
			var listText = encoding.GetString(anotherBytes);
			string list = listText.Substring(0, listText.Length - 1);
			
			// Update Achievements
			string[] achievementsDataArray = list.Split('$');
			// Each record ends in '$', so the last split piece is empty and is left out; for
			// example, "0,100$1,0$" splits into three pieces and two are read.
			int count = achievementsDataArray.Length - 1;
			for (int i = 0; i < count; i++) {
				string dataString = achievementsDataArray[i];
				if (dataString != string.Empty) {
					string[] data = dataString.Split(',');
					// The stored id selects the list slot, so saved data depends on each id
					// keeping its position in the list.
					Achievement achievement = achievements[int.Parse(data[0])];
					if (achievement != null) {
						achievement.UpdatePercent(int.Parse(data[1]), false);
					}
				}
			}
			
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Writes every achievement, complete or not, as "id,percent$"; for example, id 0 at 100 and id
	/// 1 at 0 give "0,100$1,0$".
	/// </summary>
	void SetStoredAchievements() {

		int count = achievements.Count;
		string list = string.Empty;
		for(int i = 0; i < count; i++) {
			Achievement achievement = achievements[i];
			if (achievement != null) {
				list += achievement.id+","+achievement.percent+"$";
			}
		}
		
		// Encode
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		// The "*" end marker and the "b"/"a" wrapper around the first Base64 string are exactly
		// the characters GetStoredAchievements strips, so both methods must change together.
		string listStr = list + "*";
		var bytesToEncode = encoding.GetBytes(listStr);
		var encodedText = System.Convert.ToBase64String (bytesToEncode); 
		var anotherByteToEncode = encoding.GetBytes("b"+encodedText+"a");
		var anotherEncodedText = System.Convert.ToBase64String (anotherByteToEncode); 
		
		// Save
		PlayerPrefs.SetString("data"+dataId, anotherEncodedText);
	}

	void ClearStoredAchievements() {
		PlayerPrefs.DeleteKey("data"+dataId);
	}
}
