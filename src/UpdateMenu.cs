/*
 * Downloads character asset bundles while showing progress, then refreshes wardrobe unlocks, item
 * costs and the current monkey, runs the caller's finish callback and closes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdateMenu : Window2 {

	public UIMaskQuad progBar;
	public tk2dSprite progBG;
	public InputElement cancelButton;

	private UpdateMenuParams param;

	protected override void Enable() {
		cancelButton.inputAction += OnInputAction;
	}

	protected override void Disable() {
		cancelButton.inputAction -= OnInputAction;
	}
	
	private void OnInputAction (InputElement target, InputElement.InputAction action, IInput input) {
		if (action != InputElement.InputAction.DOWN)
			return;

		if (target == cancelButton) {
			CloseSelf();		
		}
	}
	
	protected override IEnumerator ProcessOpen (Window2Params parameters)
	{
		Debug.Log ("UpdateMenu.ProcessOpen - parameters:"+parameters);
		// A null parameter casts to null, which DownloadUpdates checks before calling the
		// callback.
		param = (UpdateMenuParams)parameters;
		OnOpenComplete();
		yield break;
	}
	
	public override void OnOpenComplete ()
	{
		base.OnOpenComplete ();
		// Starting the download after the base call means the cancel button is already subscribed
		// while bundles load.
		StartCoroutine(DownloadUpdates());
	}
	
	private IEnumerator DownloadUpdates() {
		yield return StartCoroutine(Jungle.GetInstance().LoadCharacterAssetBundles(progBar, 0, 1));
		yield return new WaitForSeconds(0.2f);
		Jungle.GetInstance().wardrobe.ApplyUnlockedItems(PlayerProfile.GetInstance().availableCustomisableItemIds);
		Jungle.GetInstance().UpdateItemCosts();
		Cave.GetInstance().GetCurrentMonkey().RefreshCharacter();
		if (param != null && param.finishedFunc != null) {
			param.finishedFunc();
		}
		CloseSelf();
	}
	
}
