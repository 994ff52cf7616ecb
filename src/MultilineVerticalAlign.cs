/// <summary>
/// Vertical alignment for multiline text: TOP, MIDDLE or BOTTOM, valued zero to two.
/// </summary>
public enum MultilineVerticalAlign
{
	TOP,
	MIDDLE,
	BOTTOM
}
