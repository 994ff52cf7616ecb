/*
 * Options panel that slides in and out and dispatches button releases. Back or Escape returns to
 * the previous window, training starts the Game scene in TRAINING mode, and help opens an Android
 * web view at the help URL from GameSettings. Start stores the panel's resting x and offsets the
 * panel 37 local units to the right. AnimateIn and AnimateOut tween between those two values over
 * 0.4 seconds with easeOutQuad. Each handler added in Enable is removed in Disable.
 */
using UnityEngine;


public class OptionsMenu : Window2 {

	public InputElement qual1Button;
	public InputElement qual2Button;
	public InputElement qual3Button;
	public InputElement soundOnButton;
	public InputElement soundOffButton;
	public InputElement backButton;
	public InputElement helpButton;
	public InputElement trainingButton;
	public GameObject mainPanel;

	float mainPanelInX;
	float mainPanelOutX;
	
	// Use this for initialisation
	protected override void Start () {
		
		mainPanelInX = mainPanel.transform.localPosition.x;
		// The off-screen position is a fixed +37 in local space. With a resting x of 0, the closed
		// panel sits at 37.
		mainPanelOutX = mainPanelInX + 37;
		
		// Only x changes. y and z are copied from the current local position.
		mainPanel.transform.localPosition = new Vector3( mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z );
			
		base.Start();
	}
	
	
	protected override void Enable() {
		qual1Button.inputAction += OnInputAction;
		qual2Button.inputAction += OnInputAction;
		qual3Button.inputAction += OnInputAction;
		soundOnButton.inputAction += OnInputAction;
		soundOffButton.inputAction += OnInputAction;		
		trainingButton.inputAction += OnInputAction;
		helpButton.inputAction += OnInputAction;
		backButton.inputAction += OnInputAction;
	}
	
	
	protected override void Disable() {
		qual1Button.inputAction -= OnInputAction;
		qual2Button.inputAction -= OnInputAction;
		qual3Button.inputAction -= OnInputAction;
		soundOnButton.inputAction -= OnInputAction;
		soundOffButton.inputAction -= OnInputAction;		
		trainingButton.inputAction -= OnInputAction;
		helpButton.inputAction -= OnInputAction;
		backButton.inputAction -= OnInputAction;
	}

	void Update() {
		// Escape is checked every frame and goes back the same way the back button does.
		if ( Input.GetKeyDown(KeyCode.Escape ) ) {
			GoBack();
		}
	}
	
	private void GoBack() {
        WindowManager2.GetInstance().OpenPrevious();
	}

	void OnInputAction(InputElement target, InputElement.InputAction action, IInput input) {
		if ( action == InputElement.InputAction.UP ) {
			if (target == backButton) {
				GoBack();
			} else if (target == trainingButton) {
                // The mode is set before the load call, so it is already in place when the Game
                // scene starts loading.
                GameModeSettings.mode = GameMode.TRAINING;
                SceneLoader.GetInstance().LoadScene( "Game" );
			} else if (target == helpButton) {
                // Opens a web view with a fixed title and the URL held in
                // GameSettings.instance.definition.helpURL.
                EtceteraAndroid.showWebView("Battle Monkeys Help", GameSettings.instance.definition.helpURL);

			}
		}
	}
	
	protected override System.Collections.IEnumerator ProcessOpen(Window2Params parameters) {
        yield return StartCoroutine( AnimateIn() );
	}
	
	
	protected System.Collections.IEnumerator AnimateIn() {
		
		iTween.MoveTo( mainPanel, iTween.Hash(
            "x", mainPanelInX, "islocal", true,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
		
		// The loop ends once iTween has no tweens on mainPanel. Over 0.4 seconds, easeOutQuad
		// covers most of the distance early.
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
        OnOpenComplete();
	}
	
	protected override System.Collections.IEnumerator ProcessClose() {
		yield return StartCoroutine( AnimateOut() );
	}
	
	protected System.Collections.IEnumerator AnimateOut() {
		
		// Deactivates the back button and its children before sliding out, so it can't fire again
		// mid-close.
		backButton.gameObject.SetActiveRecursively( false );
		
		iTween.MoveTo( mainPanel, iTween.Hash(
            "x", mainPanelOutX, "islocal", true,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
		
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
		OnCloseComplete();
	}
	
}
