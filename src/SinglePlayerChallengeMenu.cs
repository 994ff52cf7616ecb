using UnityEngine;
using System.Collections;

public class SinglePlayerChallengeMenu : Window2 {
	
	public InputElement level1Button;
	public InputElement level2Button;
	public InputElement level3Button;
	public InputElement backButton;
	
	public GameObject mainPanel;
	private float mainPanelInX;
	private float mainPanelOutX;
	
	public UICurrencyText level1Reward;
	public UICurrencyText level2Reward;
	public UICurrencyText level3Reward;
		
	protected override void Start() {
		mainPanelInX = mainPanel.transform.localPosition.x;
		mainPanelOutX = mainPanelInX + 37;
		mainPanel.transform.localPosition = new Vector3(mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z);
		base.Start();
	}

	protected override void Enable()
	{
		level1Button.inputAction += OnInputAction;
		level2Button.inputAction += OnInputAction;
		level3Button.inputAction += OnInputAction;
		backButton.inputAction += OnInputAction;
	}
	
	protected override void Disable()
	{
		level1Button.inputAction -= OnInputAction;
		level2Button.inputAction -= OnInputAction;
		level3Button.inputAction -= OnInputAction;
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
		
		if (target == level1Button)
		{
			GoToGame(Jungle.GetInstance().aiLevels[0]);
			return;
		}
		
		if (target == level2Button)
		{
			GoToGame(Jungle.GetInstance().aiLevels[1]);
			return;
		}
		
		if (target == level3Button)
		{
			GoToGame(Jungle.GetInstance().aiLevels[2]);
			return;
		}
	}
	
	private void GoToGame (AILevel aiLevel)
	{
		GameModeSettings.currentAILevel = aiLevel;
		GameModeSettings.mode = GameMode.LOCAL;
		SceneLoader.GetInstance().LoadScene ("Game");
	}
	
	protected override IEnumerator ProcessOpen (Window2Params parameters)
	{
		yield return StartCoroutine (AnimateIn ());
	}
	
	protected IEnumerator AnimateIn ()
	{
		level1Reward.UpdateText("" + GameSettings.instance.definition.singleRewards[0].amount1);
		level2Reward.UpdateText("" + GameSettings.instance.definition.singleRewards[1].amount1);
		level3Reward.UpdateText("" + GameSettings.instance.definition.singleRewards[2].amount1);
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
