/*
 * Gives a purchase button its cost, its coin and gem labels, and a purchase-valid flag that starts
 * true.
 */
using UnityEngine;

public class BuyButton : DefaultButton {
	public UICurrencyText coinsLabel;
	public UICurrencyText gemsLabel;
	public ItemCost cost;
	public bool isValidPurchase;
	public BuyButton()
	{
		isValidPurchase = true;
	}
}
