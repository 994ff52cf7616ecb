using System.Collections;

/// <summary>
/// Asks PurchaseManager to restore the store's purchases (nothing else asks it) and stays up until
/// the restore has succeeded or failed.
/// </summary>
public class AlertRestoringMenu : Window2 {
	private bool isRestoreEnded;

	protected override void Enable()
	{
		PurchaseManager.OnRestorePurchasesSuccess += OnRestoreEnded;
		PurchaseManager.OnRestorePurchasesFailed += OnRestoreEnded;
	}

	protected override void Disable()
	{
		PurchaseManager.OnRestorePurchasesSuccess -= OnRestoreEnded;
		PurchaseManager.OnRestorePurchasesFailed -= OnRestoreEnded;
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		OnOpenComplete();
		PurchaseManager.RestorePurchases();
		yield break;
	}

	private void OnRestoreEnded()
	{
		isRestoreEnded = true;
	}

	private void Update()
	{
		// Closed only once the manager has finished opening it, however soon the store answers.
		if(isRestoreEnded && parentManager.GetState() == WindowManagerState.IDLE)
		{
			isRestoreEnded = false;
			CloseSelf();
		}
	}
}
