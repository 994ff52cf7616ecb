using UnityEngine;
using System.Collections;

/// <summary>
/// Shows an amount of coins, gems or energy that its opener has already credited; OK closes it.
/// </summary>
public class AlertAwardedMenu : AlertMenu {
	public tk2dTextMesh amountText;
	/// <summary>
	/// One icon per currency, in DailyBonusType order (coins, gems, energy); only the shown one is
	/// active.
	/// </summary>
	public GameObject[] typeIcons = new GameObject[3];

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		AlertAwardedMenuParams param = (AlertAwardedMenuParams)parameters;
		return Show(param, param.type, param.rewardAmount);
	}

	protected IEnumerator Show(AlertMenuParams param, DailyBonusType type, int amount)
	{
		amountText.text = amount.ToString();
		amountText.Commit();
		for(int i = 0; i < typeIcons.Length; i++)
		{
			typeIcons[i].SetActiveRecursively(i == (int)type);
		}
		return base.ProcessOpen(param);
	}
}
