using UnityEngine;

/// <summary>
/// A quad showing a texture; here it draws nothing and keeps the texture and size it was made with.
/// </summary>
public class CustomMappedQuad : MonoBehaviour
{
	public Texture2D texture;
	public int size;

	public static CustomMappedQuad CreateFromTexture(Texture2D texture, int size)
	{
		CustomMappedQuad quad = new GameObject("CustomMappedQuad").AddComponent<CustomMappedQuad>();
		quad.texture = texture;
		quad.size = size;
		return quad;
	}
}
