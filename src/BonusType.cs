/// <summary>
/// Bonus kinds; MACE_PRE is 110, then LIGHTNING resets counting to 12, so POISON is 16.
/// </summary>
public enum BonusType
{
	EMPTY,
	SHOCKWAVE,
	CLEANSE,
	VANISH,
	BERSERKER,
	SHIELD,
	HEALTH,
	MINE,
	SHOTGUN,
	VOIDED,
	METEOR,
	MACE,
	MACE_PRE = 110,
	LIGHTNING = 12,
	EXTRA_JUMP,
	SLEEP,
	SPECIAL,
	
	POISON,
	POISON_PRE = 160,
}
