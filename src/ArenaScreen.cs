/*
 * Uses the second screen material when the quality level is above 1.
 */
using UnityEngine;

public class ArenaScreen : MonoBehaviour {
	public Material[] mats;
	
	// Use this for initialization
	void Awake () {
		if (BMQualityManager.GetLevel() > 1) {
			GetComponent<MeshRenderer>().sharedMaterial = this.mats[1];
		}
	}
}
