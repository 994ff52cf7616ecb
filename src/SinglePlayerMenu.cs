using UnityEngine;
using System.Collections;

public class SinglePlayerMenu : Window2 {
	public InputElement challengeButton;
	public InputElement survivalButton;
	public InputElement backButton;
	public GameObject mainPanel;
	
	private float mainPanelInX;
	private float mainPanelOutX;
	
	protected override void Start() {
		mainPanelInX = mainPanel.transform.localPosition.x;
		mainPanelOutX = mainPanelInX + 37;
		mainPanel.transform.localPosition = new Vector3(mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z);
		base.Start();
	}
	
	protected override void Enable()
	{
		challengeButton.inputAction += OnInputAction;
		survivalButton.inputAction += OnInputAction;
		backButton.inputAction += OnInputAction;
	}
	
	protected override void Disable()
	{
		challengeButton.inputAction -= OnInputAction;
		survivalButton.inputAction -= OnInputAction;
		backButton.inputAction -= OnInputAction;
	}
	
	void Update() {
		#if UNITY_ANDROID
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GoBack();
		}
		#endif
	}
	
	private void GoBack()
	{
		WindowManager2.GetInstance().OpenPrevious();
	}
	
	
	private void OnInputAction (InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.DOWN)
			return;

		if (target == backButton)
		{
			GoBack();
			return;	
		}
		
		if (target == challengeButton)
		{
			WindowManager2.GetInstance().OpenWindow("SinglePlayerChallengeMenu");
			return;	
		}
		
		if (target == survivalButton)
		{
			return;	
		}
	}
	
	protected override IEnumerator ProcessOpen (Window2Params parameters)
	{
		yield return StartCoroutine (AnimateIn ());
	}
	
	protected IEnumerator AnimateIn ()
	{
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelInX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		while(iTween.Count(mainPanel) > 0) {
			yield return null;	
		}
		OnOpenComplete();
	}
	
	protected override IEnumerator ProcessClose()
	{
		yield return StartCoroutine (AnimateOut());
	}
	
	protected IEnumerator AnimateOut ()
	{
		backButton.gameObject.SetActiveRecursively(false);
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelOutX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		while(iTween.Count(mainPanel) > 0) {
			yield return null;	
		}
		OnCloseComplete();
	}
}
