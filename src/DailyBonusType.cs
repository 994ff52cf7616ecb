/// <summary>
/// Daily bonus record with a string type, seqDays count, amount and isFirst flag; the enum lists
/// COINS, GEMS and ENERGY.
/// </summary>
public struct DailyBonus {
	public string type;
	public int seqDays;
	public int amount;
	public bool isFirst;
}

public enum DailyBonusType {
	COINS,
	GEMS,
	ENERGY
}
