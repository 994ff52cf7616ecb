/// <summary>
/// Two customisation modes, CLOTHING and ANIMATIONS, implicitly valued zero and one.
/// </summary>
public enum CustomisationMode{
	CLOTHING,
	ANIMATIONS,
}
