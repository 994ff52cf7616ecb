using System.Collections;

/// <summary>
/// Tells the player the energy is out and offers more: yes runs yesFunc, or opens the energy store
/// on the default window manager when the opener gives none (MainMenu); no just closes.
/// </summary>
public class AlertNotEnoughEnergyMenu : AlertMenu {
	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		AlertNotEnoughEnergyMenuParams param = (AlertNotEnoughEnergyMenuParams)parameters;
		param.buttonConfig = AlertMenuButtonConfig.YESNO;
		if(param.yesFunc == null)
		{
			param.yesFunc = WindowManager2.GetInstance().GoToEnergyMenu;
		}
		return base.ProcessOpen(param);
	}
}
