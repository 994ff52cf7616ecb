/// <summary>
/// Alignments: NONE, nine named positions and seven CUSTOM slots, numbered zero to sixteen.
/// </summary>
public enum ScaleAlignment{
	NONE,
	TOP_LEFT,
	TOP_RIGHT,
	CENTER,
	LEFT_CENTER,
	RIGHT_CENTER,
	BOTTOM_LEFT,
	BOTTOM_RIGHT,
	TOP_CENTER,
	BOTTOM_CENTER,
	CUSTOM_1,
	CUSTOM_2,
	CUSTOM_3,
	CUSTOM_4,
	CUSTOM_5,
	CUSTOM_6,
	CUSTOM_7
	
}
