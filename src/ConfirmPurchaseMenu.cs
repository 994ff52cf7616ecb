/*
 * Asks the player to confirm buying one customisable item at a single coin or gem price, and
 * reports the answer. On open it shows the text, keeps only the label for the cost's currency and
 * records a tracking event. Yes or No closes the window, records its own event, then calls yesFunc
 * with the cost or calls noFunc, whichever is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The item is dereferenced whenever a tracking entry is found, so it needs a value, while yesFunc
/// and noFunc may be null.
/// </summary>
public class ConfirmPurchaseMenuParams : Window2Params
{
    public CustomisableItem item;
	public string text;
	public ItemCost cost;
	public ConfirmPurchaseMenu.ConfirmPurchaseAction yesFunc;
	public AlertMenu.ClickAction noFunc;
}


public class ConfirmPurchaseMenu : Window2 {
	/// <summary>
	/// Receives the cost given in the params when Yes is released.
	/// </summary>
	public delegate void ConfirmPurchaseAction(ItemCost cost);

	public InputElement yesButton;
	public InputElement noButton;
	public tk2dTextMesh bodyText;
	public UICurrencyText coinsLabel;
	public UICurrencyText gemsLabel;

	private ConfirmPurchaseMenuParams param;

	protected override void Enable()
	{
		yesButton.inputAction += OnInputAction;
		noButton.inputAction += OnInputAction;
	}

	protected override void Disable()
	{
		yesButton.inputAction -= OnInputAction;
		noButton.inputAction -= OnInputAction;
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			if(target == yesButton)
			{
				CloseSelf();
                // The event is filled and sent only when GetRawplotItem finds ConfirmPurchase_Yes,
                // and the callback runs either way. The item id goes into intParamOne as text.
                RawplotItem trackingItem = new RawplotItem();
                if (GameSettings.instance.definition.GetRawplotItem(ref trackingItem, "ConfirmPurchase_Yes"))
                {
                    trackingItem.stringParamOne = param.item.name;
                    trackingItem.stringParamTwo = param.item.GetType().ToString();
                    trackingItem.intParamOne = param.item.id.ToString();
                    Rawplot.Track(trackingItem);
                }                
                if (param.yesFunc != null) param.yesFunc(param.cost);
			}
			else if(target == noButton)
			{
				CloseSelf();
                RawplotItem trackingItem = new RawplotItem();
                if (GameSettings.instance.definition.GetRawplotItem(ref trackingItem, "ConfirmPurchase_No"))
                {
                    trackingItem.stringParamOne = param.item.name;
                    trackingItem.stringParamTwo = param.item.GetType().ToString();
                    trackingItem.intParamOne = param.item.id.ToString();
                    Rawplot.Track(trackingItem);
                }
                if (param.noFunc != null) param.noFunc();
			}
		}
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{	
		param = (ConfirmPurchaseMenuParams)parameters;
		bodyText.text = param.text;
		bodyText.Commit();
        // Only the label for the cost's currency survives, and the other label's GameObject is
        // destroyed. For any other cost type, both labels stay and neither is updated.
        if (param.cost.type == ItemCostType.COINS)
        {
            coinsLabel.UpdateValue(param.cost.val);
            Destroy(gemsLabel.gameObject);
        }
        else if (param.cost.type == ItemCostType.GEMS)
        {
            gemsLabel.UpdateValue(param.cost.val);
            Destroy(coinsLabel.gameObject);
        }

		OnOpenComplete();

        RawplotItem trackingItem = new RawplotItem();
        // This open event is recorded after OnOpenComplete and carries the same item fields as the
        // button events.
        if (GameSettings.instance.definition.GetRawplotItem(ref trackingItem, "ConfirmPurchase"))
        {
            trackingItem.stringParamOne = param.item.name;
            trackingItem.stringParamTwo = param.item.GetType().ToString();
            trackingItem.intParamOne = param.item.id.ToString();
            Rawplot.Track(trackingItem);
        }		
		yield break;
	}	
}
