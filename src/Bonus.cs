/*
 * Abstract base for bonuses, holding shared colour constants plus each bonus's type, tile texture
 * offset and tile colour.
 */
using UnityEngine;

public abstract class Bonus
{
	/// <summary>
	/// Channels are 0-255 values divided by 255, giving Unity's 0-1 range; the three-argument Color
	/// constructor sets alpha to 1.
	/// </summary>
	public static Color BLANK_BROWN = new Color(59 / 255.0f, 47F / 255.0f, 21 / 255.0f); //3b2f15
	public static Color BLANK = new Color(133 / 255.0f, 145 / 255.0f, 84 / 255.0f); //859154
	public static Color GREEN = new Color(18 / 255.0f, 183 / 255.0f, 37 / 255.0f); //12b725
	public static Color GREY = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f);
	public static Color BLUE = new Color(0 / 255.0f, 156f / 255.0f, 255 / 255.0f); //009cff
	public static Color LIGHT_BLUE = new Color(0 / 255.0f, 192f / 255.0f, 255 / 255.0f); //00c0ff
	public static Color DARK_BLUE = new Color(0 / 255.0f, 151f / 255.0f, 255 / 255.0f); //0097ff
	public static Color YELLOW = new Color(255 / 255.0f, 220f / 255.0f, 0 / 255.0f); //ffdc00
	public static Color ORANGE = new Color(255 / 255.0f, 120f / 255.0f, 0 / 255.0f); //ff7800
	public static Color RED = new Color(130 / 255.0f, 0 / 255.0f, 0 / 255.0f); //820000
	public static Color WHITE = new Color(255 / 255.0f, 255f / 255.0f, 255 / 255.0f); //ffffff
	public static Color BLACK = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f); //000000
	/// <summary>
	/// Red is written directly as 1, the same as 255 / 255.
	/// </summary>
	public static Color LIGHT_BROWN_1 = new Color(1f, 229f / 255.0f, 188f / 255.0f);
	public static Color LIGHT_BROWN_2 = new Color(131f / 255.0f, 110f / 255.0f, 83f / 255.0f);
	
	
	public BonusType   type;
    public float       tileOffsetX;
    public float       tileOffsetY;
    /// <summary>
    /// A tile starts with the BLANK colour unless a subclass changes it.
    /// </summary>
    public Color       tileCol = BLANK;
    
    /// <summary>
    /// Protected, so only subclasses can construct it.
    /// </summary>
    protected Bonus()
    {
    }
    
}
