/// <summary>
/// The not-enough-gems alert's functions and the gem price that could not be paid.
/// </summary>
public class AlertNotEnoughGemsMenuParams : AlertMenuParams {
	public int purchaseAmount;
}
