/// <summary>
/// Horizontal text alignment: LEFT, CENTER or RIGHT, implicitly valued zero to two.
/// </summary>
public enum TextAlign
{
	LEFT,
	CENTER,
	RIGHT
}
