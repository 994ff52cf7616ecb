/// <summary>
/// Constants of a networked match.
/// </summary>
public class NetConsts
{
	/// <summary>
	/// Players in a match; one more is the number of characters a profile holds.
	/// </summary>
	public const int MAX_PLAYERS = 4;
}
