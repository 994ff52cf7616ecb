/*
 * Shows a panel with only a back button. It slides in from 37 units right of its resting x over
 * 0.4 seconds and slides back out on close. The back button or Escape returns to the previous
 * window. OnOpenComplete and OnCloseComplete run only after each slide's tweens finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class GetGemsSoonMenu : Window2
{
	public InputElement backButton;

	public GameObject mainPanel;

	private float mainPanelInX;

	private float mainPanelOutX;

	protected override void Start()
	{
		this.mainPanelInX = this.mainPanel.transform.localPosition.x;
		// The out position is derived from the resting x before the panel moves there: a resting x
		// of 10 parks it at 47.
		this.mainPanelOutX = this.mainPanelInX + 37f;
		this.mainPanel.transform.localPosition = new Vector3(this.mainPanelOutX, this.mainPanel.transform.localPosition.y, this.mainPanel.transform.localPosition.z);
		base.Start();
	}

	protected override void Enable()
	{
		this.backButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
	}

	protected override void Disable()
	{
		this.backButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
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
		// Only a release of the back button acts; any other input is ignored.
		if (action == InputElement.InputAction.UP && target == this.backButton)
		{
			this.GoBack();
		}
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		yield return base.StartCoroutine(this.AnimateIn());
		yield break;
	}

	protected IEnumerator AnimateIn()
	{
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
		// The back button is hidden first, so it is gone for the whole slide out.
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
