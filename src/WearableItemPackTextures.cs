/*
 * Component holding an array of textures that is set in the inspector.
 */
using UnityEngine;

public class WearableItemPackTextures : MonoBehaviour
{
	public Texture[] textures = new Texture[0];
}
