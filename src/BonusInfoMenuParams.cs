/// <summary>
/// The bonus whose hint is shown.
/// </summary>
public class BonusInfoMenuParams : Window2Params {
	public BonusInfo bonusInfo;
}
