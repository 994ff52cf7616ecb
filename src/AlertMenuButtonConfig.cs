/// <summary>
/// Two alert button layouts: OK is zero and YESNO is one.
/// </summary>
public enum AlertMenuButtonConfig
{
	OK,
	YESNO
}
