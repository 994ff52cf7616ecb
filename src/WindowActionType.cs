/// <summary>
/// Window action kinds: OPEN is zero and CLOSE is one.
/// </summary>
public enum WindowActionType
{
	OPEN,
	CLOSE
}
