/// <summary>
/// Achievement identifiers with implicit sequential values from zero, so inserting or reordering
/// any member shifts the value of every member after it, from TRAINING_COMPLETE through
/// BATTLE_CHAMP.
/// </summary>
public enum AchievementType
{
		TRAINING_COMPLETE,
		FIRST_WIN,
		FIRST_KILL,
		DOUBLE_KILL,
		TRIPLE_KILL,
		UNTOUCHABLE,
		COMEBACK_KING,
		UNDERDOG,
		LUCKY_STREAK,
		UNLUCKY_STREAK,
		HOT_STREAK_1,
		HOT_STREAK_2,
		HOT_STREAK_3,
		HOT_STREAK_4,
		HOT_STREAK_5,
		NINJA,
		PWNED,
		SURVIVOR,
		EARLY_BATH,

		SHOCKWAVE_WIN,
		SHOTGUN_WIN,
		MACE_WIN,
		LIGHTNING_WIN,
		METEOR_WIN,
		BANANA_BOMBS_WIN,
		SMACKDOWN_WIN,
		GATLING_GUN_WIN,
		BATTLE_CHAMP
}
