/*
 * Lazy singleton component that exposes a shared black material; GetInstance creates an empty
 * holder object when none has registered itself in Awake.
 */
using UnityEngine;

public class AchievementHolder : MonoBehaviour {

	private static AchievementHolder instance;
	public Material blackMaterial;
	
	void Awake () {
		if (instance == null) {
			instance = this;
		}	
	}
	
	public static AchievementHolder GetInstance()
	{
		if (instance == null) {
			GameObject obj = new GameObject("AchievementHolder");
			instance = obj.AddComponent<AchievementHolder>();
		}
		return instance;
	}

}
