using System.Collections;

/// <summary>
/// Shows the day's bonus and credits it as it opens: DailyBonusManager draws the bonus once a day
/// and Jungle only opens this window, so nothing else credits it.
/// </summary>
public class AlertDailyBonusMenu : AlertAwardedMenu {
	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		AlertDailyBonusMenuParams param = (AlertDailyBonusMenuParams)parameters;
		PlayerProfile profile = PlayerProfile.GetInstance();
		// In DailyBonusType order.
		Currency[] currencies = { profile.coins, profile.gems, profile.energy };
		currencies[(int)param.type].AddAmount(param.amount);
		return Show(param, param.type, param.amount);
	}
}
