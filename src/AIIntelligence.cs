/// <summary>
/// Four AI difficulty levels with explicit values zero through three, TRAINING last.
/// </summary>
public enum AIIntelligence{
	EASY=0,
	MEDIUM=1,
	HARD=2,
	TRAINING=3,
}
