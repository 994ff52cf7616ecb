/// <summary>
/// The day's bonus: its currency and amount.
/// </summary>
public class AlertDailyBonusMenuParams : AlertMenuParams {
	public DailyBonusType type;
	public int amount;
}
