/*
 * Exposes the quality rating through GetRating. GetRating creates a QualityManager on a new
 * GameObject when instance is unset, then returns HIGH whatever state is stored.
 */
using UnityEngine;

public class QualityManager : StaticScript {

	public static QualityManager instance;
	
	public static readonly CustomQualityLevel defaultLevel = CustomQualityLevel.MED;
	public static readonly CustomQualityLevel editorLevel = CustomQualityLevel.VERY_HIGH;

	// Use this for initialization
	public void Start () {
		name = "QualityManager";

		if (GetRating() >= CustomQualityLevel.HIGH) {
		}
	}

	static public CustomQualityLevel GetRating() {
		if (!instance) {
			instance = new GameObject().AddComponent<QualityManager>();
		}
		return CustomQualityLevel.HIGH;
	}
}
