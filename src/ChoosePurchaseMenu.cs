/*
 * Lets the player pay for something with either coins or gems. Opening stores the caller's text
 * and both prices. Releasing a price button either charges that currency and hands control to the
 * matching callback, or opens an alert overlay when the balance is too small.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ChoosePurchaseMenu : Window2 {
	public InputElement coinButton;
	public InputElement gemButton;
	public InputElement cancelButton;
	public tk2dTextMesh bodyText;
	public UICurrencyText coinPriceLabel;
	public UICurrencyText gemPriceLabel;
	private int coinPrice;
	private int gemPrice;
	private ChoosePurchaseMenuParams param;

	/// <summary>
	/// The handlers are added here and removed in Disable, so the three buttons drive this window
	/// only while it is enabled.
	/// </summary>
	protected override void Enable()
	{
		coinButton.inputAction += OnInputAction;
		gemButton.inputAction += OnInputAction;
		cancelButton.inputAction += OnInputAction;
	}

	protected override void Disable()
	{
		coinButton.inputAction -= OnInputAction;
		gemButton.inputAction -= OnInputAction;
		cancelButton.inputAction -= OnInputAction;
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			if(target == coinButton)
			{
				// The coins are charged and the window closed before yesCoinsFunc runs, so the
				// callback runs after the balance has already dropped.
				if(PlayerProfile.GetInstance().coins.CanSpend(coinPrice))
				{
					PlayerProfile.GetInstance().coins.SpendAmount(coinPrice);
					CloseSelf();
					param.yesCoinsFunc();
				}
				else
				{
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertNotEnoughCoinsMenu");
				}
			}
			else if(target == gemButton)
			{
				if(PlayerProfile.GetInstance().gems.CanSpend(gemPrice))
				{
					PlayerProfile.GetInstance().gems.SpendAmount(gemPrice);
					CloseSelf();
					param.yesGemsFunc();
				}
				else
				{
					// The alert receives the gem price and ClickMoreGems, which closes this window
					// and then moves to the gems menu.
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertNotEnoughGemsMenu", new AlertNotEnoughGemsMenuParams(){ yesFunc = ClickMoreGems, purchaseAmount = gemPrice});
				}
			}
			else if(target == cancelButton)
			{
				CloseSelf();
			}
		}
	}

	private void ClickMoreGems()
	{
		CloseSelf();
		WindowManager2.GetInstance().GoToGemsMenu();
	}

	/// <summary>
	/// Prices are copied into fields here, and OnInputAction reads those fields, so it relies on
	/// this having run first.
	/// </summary>
	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{	
		param = (ChoosePurchaseMenuParams)parameters;
		bodyText.text = param.text;
		bodyText.Commit();
		coinPrice = param.coinPrice;
		gemPrice = param.gemPrice;

		coinPriceLabel.UpdateValue(param.coinPrice);
		gemPriceLabel.UpdateValue(param.gemPrice);
		
		OnOpenComplete();
		yield break;
	}	
}
