/*
 * Drives one store button for a single IAP item: it shows the granted amount, starts a purchase on
 * press, and rewrites its cost label from PurchaseManager's product list and purchase events. The
 * isPurchasing flag is set when a purchase starts and cleared by EndPurchase; it blocks repeat
 * presses and keeps the price from overwriting the pending "..." label.
 */
using UnityEngine;

[RequireComponent (typeof(InputElement))]
public class PurchaseButton : MonoBehaviour {

	public tk2dTextMesh costText;
	public tk2dTextMesh amountText;
	public IAPManager.IAP type;
	private bool isPurchasing;

	public InputElement inputElement
	{
		get { return GetComponent<InputElement> (); }
	}
	
	private void Start ()
	{
		// Infinite energy skips this, leaving the label's own text instead of showing 999999.
		if (type != IAPManager.IAP.INFINITE_ENERGY) {
			amountText.text = IAPManager.GetIAPAmount(type).ToString();
		}
		amountText.Commit();
		UpdateState();
	}
	
	private void OnEnable ()
	{
		inputElement.inputAction += HandleInputAction;
		PurchaseManager.OnProductListUpdated += UpdateState;
		PurchaseManager.OnProductPurchaseFailed += HandlePurchaseFailed;
		PurchaseManager.OnProductPurchaseSuccess += HandlePurchaseSuccess;
	}
	
	private void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.DOWN)
			return;

		// The label and flag change only when PurchaseManager accepts the request; a refused call
		// leaves the button ready for another press.
		if (!isPurchasing && PurchaseManager.PurchaseProduct (new Purchase (IAPManager.GetIAP (type))))
		{
			costText.text = "...";
			costText.Commit ();
			isPurchasing = true;
		}
	}
	
	private void EndPurchase (string message)
	{
		costText.text = message;
		costText.Commit ();
		isPurchasing = false;
	}
	
	private void HandlePurchaseFailed (Purchase purchase)
	{
		// Failures for other buttons' products are ignored, since every button hears the same
		// static event.
		if (purchase.id != IAPManager.GetIAP (type))
			return;
		
		Debug.LogWarning ("HandlePurchaseFailed()");
		EndPurchase ("...");
		UpdateState ();
	}
	
	private void HandlePurchaseSuccess (Purchase purchase)
	{
		Debug.Log ("HandlePurchaseSuccess()");
		Debug.Log ("---purchase.id:"+purchase.id);
		Debug.Log ("---IAPManager.GetIAP(type):"+IAPManager.GetIAP(type));
		EndPurchase ("Bought!");
		UpdateState ();
	}
	
	private void OnDisable ()
	{
		inputElement.inputAction -= HandleInputAction;
		PurchaseManager.OnProductListUpdated -= UpdateState;
		PurchaseManager.OnProductPurchaseFailed -= HandlePurchaseFailed;
		PurchaseManager.OnProductPurchaseSuccess -= HandlePurchaseSuccess;
	}
	
	private void UpdateState ()
	{
		// A null product, e.g. before the store list has loaded, shows "..."; the price appears on
		// the next OnProductListUpdated.
		PurchaseProduct product = PurchaseManager.GetProduct (IAPManager.GetIAP (type));
		
		if (product == null)
		{
			costText.text = "...";
			costText.Commit ();
		}
		else if (!isPurchasing)
		{
			costText.text = product.formattedPrice;
			costText.Commit ();
		}
		costText.gameObject.SetActiveRecursively (false);
	}
}
