/// <summary>
/// Tile side display states from DEFAULT to FLASH_2, implicitly numbered zero to five.
/// </summary>
public enum TileSideType
{
	DEFAULT,
	RED,
	SELECTABLE,
	SELECTED,
	FLASH_1,
	FLASH_2
}
