// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSpriteCollectionData): components
// that keep their sprite id, colour and scale and draw nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class tk2dBaseSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// The blank collection holds no sprite names, so every name gives sprite 0: callers assign the
	/// answer straight to spriteId, which must stay a valid id.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		return 0;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
