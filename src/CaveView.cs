/// <summary>
/// Selects which list the cave screen shows, the monkeys or the achievements.
/// </summary>
public enum CaveView
{
	MONKEYS,
	ACHIEVEMENTS
}
