/*
 * Shows a sliding gems purchase panel. Start parks the panel 37 units right of its resting x and
 * hides the error label. AnimateIn slides it in over 0.4 seconds before OnOpenComplete, and
 * AnimateOut hides the back button and slides it back before OnCloseComplete. Enable and Disable
 * attach and detach one handler for the buy, back and free buttons. The back button and Escape
 * both open the previous window, and the free button opens offers for the gems currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class GetGemsMenu : Window2
{
	public BuyGemsButton[] buyButtons;

	public GameObject[] amountLabels;

	public InputElement backButton;

	public InputElement freeButton;

	public GameObject mainPanel;

	private float mainPanelInX;

	private float mainPanelOutX;

	public tk2dTextMesh errorLabel;

	protected override void Start()
	{
		this.mainPanelInX = this.mainPanel.transform.localPosition.x;
		// A resting x of 10 gives an out x of 47.
		this.mainPanelOutX = this.mainPanelInX + 37f;
		this.mainPanel.transform.localPosition = new Vector3(this.mainPanelOutX, this.mainPanel.transform.localPosition.y, this.mainPanel.transform.localPosition.z);
		this.errorLabel.gameObject.SetActiveRecursively(false);
		base.Start();
	}

	protected override void Enable()
	{
		BuyGemsButton[] buttons = this.buyButtons;
		for (int i = 0; i < buttons.Length; i++)
		{
			BuyGemsButton buyGemsButton = buttons[i];
			buyGemsButton.inputElement.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		}
		this.backButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		this.freeButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
	}

	protected override void Disable()
	{
		BuyGemsButton[] buttons = this.buyButtons;
		for (int i = 0; i < buttons.Length; i++)
		{
			BuyGemsButton buyGemsButton = buttons[i];
			// Removing a new delegate works because delegate equality compares target and method,
			// so each handler added in Enable is matched.
			buyGemsButton.inputElement.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		}
		this.backButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		this.freeButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.GoBack();
		}
	}

	private void GoBack()
	{
		WindowManager2.GetInstance().OpenPrevious();
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		// Buy button presses reach this handler but match no branch.
		if (action == InputElement.InputAction.UP)
		{
			if (target == this.backButton)
			{
				this.GoBack();
			}
			else if (target == this.freeButton)
			{
				TapjoyManager.GetInstance().ShowOffersWithCurrencyID(PlayerProfile.GetInstance().gems.tapjoyID, false);
			}
			else
			{
			}
		}
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		yield return base.StartCoroutine(this.AnimateIn());
		yield break;
	}

	protected IEnumerator AnimateIn()
	{
		// Without Tapjoy enabled in the settings, the free button is hidden for this opening.
		if (!GameSettings.instance.definition.tapJoyEnabled)
		{
			this.freeButton.gameObject.SetActiveRecursively(false);
		}
		// When purchasing is unavailable, the error label shows and every buy button and amount
		// label is hidden, but the panel still slides in.
		if (!PurchaseManager.CanPurchase())
		{
			this.errorLabel.gameObject.SetActiveRecursively(true);
			BuyGemsButton[] buttons = this.buyButtons;
			for (int i = 0; i < buttons.Length; i++)
			{
				BuyGemsButton buyGemsButton = buttons[i];
				buyGemsButton.gameObject.SetActiveRecursively(false);
			}
			GameObject[] labels = this.amountLabels;
			for (int i = 0; i < labels.Length; i++)
			{
				GameObject label = labels[i];
				label.SetActiveRecursively(false);
			}
		}
		iTween.MoveTo(this.mainPanel, iTween.Hash(new object[]
		{
			"x",
			this.mainPanelInX,
			"islocal",
			true,
			"time",
			0.4f,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		// Loops one frame at a time until the panel has no running tweens.
		while (iTween.Count(this.mainPanel) > 0)
		{
			yield return null;
		}
		this.OnOpenComplete();
		yield break;
	}

	protected override IEnumerator ProcessClose()
	{
		yield return base.StartCoroutine(this.AnimateOut());
		yield break;
	}

	protected IEnumerator AnimateOut()
	{
		this.backButton.gameObject.SetActiveRecursively(false);
		iTween.MoveTo(this.mainPanel, iTween.Hash(new object[]
		{
			"x",
			this.mainPanelOutX,
			"islocal",
			true,
			"time",
			0.4f,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
		while (iTween.Count(this.mainPanel) > 0)
		{
			yield return null;
		}
		this.OnCloseComplete();
		yield break;
	}
}
