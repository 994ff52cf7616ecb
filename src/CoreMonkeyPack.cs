using UnityEngine;

/// <summary>
/// Holds the main skin texture for this character's objects.
/// </summary>
public class CoreMonkeyPack : MonoBehaviour {

	//the main skin for the GameObjects regarding this Monkey
	public Texture mainSkin;	
}
