/*
 * Compact options panel that slides in and out and dispatches button releases. Back or Escape
 * returns to the previous window, training loads the Game scene in TRAINING mode, help opens a web
 * view at the configured help URL, and restore opens the AlertRestoringMenu overlay on the window
 * manager named Alerts. Start stores the panel's resting x and parks it 37 local units to the
 * right, and the open and close coroutines tween between those positions. Enable and Disable add
 * and remove the same six handlers.
 */
using UnityEngine;


public class OptionsSmallMenu : Window2 {

	public InputElement soundOnButton;
	public InputElement soundOffButton;
	public InputElement backButton;
	public InputElement trainingButton;
	public InputElement helpButton;
	public InputElement restoreButton;
	public GameObject mainPanel;

	float mainPanelInX;
	float mainPanelOutX;
	
	// Use this for initialisation
	protected override void Start () {
		
		mainPanelInX = mainPanel.transform.localPosition.x;
		// Closed position is 37 local units right of the resting x. For example, a resting x of
		// -10 gives -10 + 37 = 27.
		mainPanelOutX = mainPanelInX + 37;
		
		mainPanel.transform.localPosition = new Vector3( mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z );
			
		base.Start();
	}
	
	
	protected override void Enable() {
		soundOnButton.inputAction += OnInputAction;
		soundOffButton.inputAction += OnInputAction;		
		trainingButton.inputAction += OnInputAction;
		helpButton.inputAction += OnInputAction;
		restoreButton.inputAction += OnInputAction;
		backButton.inputAction += OnInputAction;
	}
	
	
	protected override void Disable() {
		soundOnButton.inputAction -= OnInputAction;
		soundOffButton.inputAction -= OnInputAction;		
		trainingButton.inputAction -= OnInputAction;
		helpButton.inputAction -= OnInputAction;
		restoreButton.inputAction -= OnInputAction;
		backButton.inputAction -= OnInputAction;
	}

	void Update() {
		// Escape goes back the same way the back button does.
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
                // The mode is set before loading the Game scene, matching the training path in the
                // larger options menu.
                GameModeSettings.mode = GameMode.TRAINING;
                SceneLoader.GetInstance().LoadScene( "Game" );
			} else if (target == helpButton) {
                EtceteraAndroid.showWebView("Battle Monkeys Help", GameSettings.instance.definition.helpURL);
			} else if (target == restoreButton) {
                // Uses the manager named Alerts, not the default manager that GoBack uses, so this
                // menu is not replaced by the alert.
                WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertRestoringMenu");
            }
		}
	}
	
	protected override System.Collections.IEnumerator ProcessOpen(Window2Params parameters) {
        yield return StartCoroutine( AnimateIn() );
	}
	
	
	protected System.Collections.IEnumerator AnimateIn() {
		
		iTween.MoveTo(mainPanel, iTween.Hash(
            "x", mainPanelInX, "islocal", true,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
		
		// Waits one frame at a time until the panel's tween finishes, then reports the open as
		// complete.
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
        OnOpenComplete();
	}
	
	protected override System.Collections.IEnumerator ProcessClose() {
		yield return StartCoroutine( AnimateOut() );
	}
	
	protected System.Collections.IEnumerator AnimateOut() {
		
		// The back button is hidden before sliding out, so it can't be pressed during the close.
		backButton.gameObject.SetActiveRecursively( false );
		
		iTween.MoveTo(mainPanel, iTween.Hash(
            "x", mainPanelOutX, "islocal", true,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
		
		// OnCloseComplete is reached only after iTween has no tweens left on the panel.
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
		OnCloseComplete();
	}
}
