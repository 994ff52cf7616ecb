using UnityEngine;
using System;

/// <summary>
/// A sprite quad with a colour per corner. Here it draws nothing: it keeps the sprite it shows and
/// its colours.
/// </summary>
public class GeekSprite : MonoBehaviour
{
	[Serializable]
	public class Config
	{
		public Color[] colors = { Color.white, Color.white, Color.white, Color.white };
	}

	public Config config = new Config();
	public GeekSpriteReference sprite;

	public void SwapSprite(GeekSpriteReference sprite)
	{
		this.sprite = sprite;
	}

	/// <summary>
	/// Puts config.colors on the quad's corners; with no mesh drawn, the config is all there is.
	/// </summary>
	public void UpdateColors()
	{
	}
}
