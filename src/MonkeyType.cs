/// <summary>
/// Five monkey kinds, MONKEY through GORILLA, implicitly valued zero to four.
/// </summary>
public enum MonkeyType
{
	MONKEY,
	CHIMP,
	BABOON,
	ORANGUTAN,
	GORILLA
}
