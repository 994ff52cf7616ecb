/// <summary>
/// The question ChoosePurchaseMenu asks, the price in each currency, and the function to run once
/// the price in that currency has been paid.
/// </summary>
public class ChoosePurchaseMenuParams : Window2Params {
	public string text;
	public int coinPrice;
	public int gemPrice;
	public AlertMenu.ClickAction yesCoinsFunc;
	public AlertMenu.ClickAction yesGemsFunc;
}
