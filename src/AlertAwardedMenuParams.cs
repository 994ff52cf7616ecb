/// <summary>
/// The currency and amount an award alert shows; the opener has credited it already.
/// </summary>
public class AlertAwardedMenuParams : AlertMenuParams {
	public DailyBonusType type;
	public int rewardAmount;
}
