/*
 * Shows a sliding energy purchase panel. Start records the panel's resting x, parks it 37 units to
 * the right and hides the error label. ProcessOpen runs AnimateIn, which sets up the buttons and
 * labels and slides the panel in; ProcessClose runs AnimateOut to slide it back. Enable and
 * Disable attach and detach one handler shared by the buy, back and free buttons. Escape or the
 * back button returns to the previous window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class GetEnergyMenu : Window2
{
	public BuyGemsButton[] buyButtons;

	public GameObject[] amountLabels;

	public GameObject[] priceLabels;

	public InputElement backButton;

	public InputElement freeButton;

	public GameObject mainPanel;

	private float mainPanelInX;

	private float mainPanelOutX;

	public tk2dTextMesh errorLabel;

	public GameObject sepA1;

	public GameObject sepA2;

	protected override void Start()
	{
		this.mainPanelInX = this.mainPanel.transform.localPosition.x;
		// A resting x of 10 gives an out position of 47. The panel starts there so AnimateIn can
		// slide it in.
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
			buyGemsButton.inputElement.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		}
		this.backButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		this.freeButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
	}

	/// <summary>
	/// Unity calls this every frame while the component is enabled, so Escape works without a
	/// button press.
	/// </summary>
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
		// Buy buttons also reach this handler but match no branch, so their presses do nothing
		// here.
		if (action == InputElement.InputAction.UP)
		{
			if (target == this.backButton)
			{
				this.GoBack();
			}
			else if (target == this.freeButton)
			{
				// Opens offers for the energy currency; GetGemsMenu makes the same call with the
				// gems ID.
				TapjoyManager.GetInstance().ShowOffersWithCurrencyID(PlayerProfile.GetInstance().energy.tapjoyID, false);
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
		Debug.Log("---GameSettings.instance.definition.tapJoyEnabled:" + GameSettings.instance.definition.tapJoyEnabled);
		if (!GameSettings.instance.definition.tapJoyEnabled)
		{
			this.freeButton.gameObject.SetActiveRecursively(false);
		}
		GameObject[] labels = this.priceLabels;
		for (int i = 0; i < labels.Length; i++)
		{
			GameObject label = labels[i];
			label.SetActiveRecursively(false);
		}
		// This needs at least four buy buttons and four amount labels. Entries 2 and 3 swap,
		// hiding the third and showing the fourth, after every price label has been hidden.
		this.buyButtons[2].gameObject.SetActiveRecursively(false);
		this.buyButtons[3].gameObject.SetActiveRecursively(true);
		this.amountLabels[2].gameObject.SetActiveRecursively(false);
		this.amountLabels[3].gameObject.SetActiveRecursively(true);
		// When purchasing is unavailable, every buy button, amount label and price label and both
		// separators are hidden, and the error label shows. The free button is unaffected.
		if (!PurchaseManager.CanPurchase())
		{
			this.errorLabel.gameObject.SetActiveRecursively(true);
			BuyGemsButton[] buttons = this.buyButtons;
			for (int i = 0; i < buttons.Length; i++)
			{
				BuyGemsButton buyGemsButton = buttons[i];
				buyGemsButton.gameObject.SetActiveRecursively(false);
			}
			labels = this.amountLabels;
			for (int i = 0; i < labels.Length; i++)
			{
				GameObject label = labels[i];
				label.SetActiveRecursively(false);
			}
			labels = this.priceLabels;
			for (int i = 0; i < labels.Length; i++)
			{
				GameObject label = labels[i];
				label.SetActiveRecursively(false);
			}
			this.sepA1.active = false;
			this.sepA2.active = false;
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
		// Polls each frame until no tween runs on the panel, so OnOpenComplete comes only after
		// the 0.4 second slide finishes.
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
		// As on the open path, OnCloseComplete waits until the panel has no tweens left.
		while (iTween.Count(this.mainPanel) > 0)
		{
			yield return null;
		}
		this.OnCloseComplete();
		yield break;
	}
}
