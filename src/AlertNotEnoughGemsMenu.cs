using System.Collections;

/// <summary>
/// Tells the player the gems are short of the price and offers more: yes runs yesFunc, or opens the
/// gems store on the default window manager when the opener gives none (PurchaseItemMenu); no runs
/// noFunc.
/// </summary>
public class AlertNotEnoughGemsMenu : AlertMenu {
	public tk2dTextMesh amountText;

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		AlertNotEnoughGemsMenuParams param = (AlertNotEnoughGemsMenuParams)parameters;
		param.buttonConfig = AlertMenuButtonConfig.YESNO;
		if(param.yesFunc == null)
		{
			param.yesFunc = WindowManager2.GetInstance().GoToGemsMenu;
		}
		amountText.text = param.purchaseAmount.ToString();
		amountText.Commit();
		return base.ProcessOpen(param);
	}
}
