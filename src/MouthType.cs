/// <summary>
/// Mouth expression identifiers; DEFAULT has implicit value eight, so default(MouthType) is FEAR.
/// </summary>
public enum MouthType {
	FEAR, 
	WIDE, 
	SAD, 
	GRITTED, 
	SMILE, 
	WRY, 
	TONGUE1, 
	TONGUE2,
	DEFAULT,
	OH,
	V_SAD,
	LAUGH,
	GRIN,
	WORRY,
	TBC1,
	TBC2,
}
