/// <summary>
/// Item cost kinds COINS, GEMS and ACHIEVEMENT, implicitly valued zero to two.
/// </summary>
public enum ItemCostType {
	COINS,
	GEMS,
	ACHIEVEMENT
}
