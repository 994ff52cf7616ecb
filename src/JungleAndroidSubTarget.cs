/// <summary>
/// Android texture compression sub-targets: Default, DXT, PVR, ATC and ETC, valued zero to four.
/// </summary>
public enum JungleAndroidSubTarget
{
	Default,
	DXT,
	PVR,
	ATC,
	ETC
}
