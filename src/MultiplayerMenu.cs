/*
 * Slides a multiplayer menu panel in and out and routes its button releases. Back or Escape
 * returns to the main menu, guest loads the Game scene in SERVER mode, and the gamenet and signup
 * buttons open GamenetOverlay on its welcome view. Start records the panel's resting x and parks
 * it 37 local units to the right, and AnimateIn and AnimateOut tween between those two stored
 * positions. Enable and Disable add and remove the same handlers, so subscriptions follow the
 * window's enabled state. When the overlay closes while DallenexClientAPI reports a login, the
 * Game scene is loaded the same way the guest button does it.
 */
using UnityEngine;


public class MultiplayerMenu : Window2 {
    
    public InputElement guestButton;
    public InputElement gamenetButton;
	public InputElement signupButton;
	public InputElement backButton;
	public GameObject mainPanel;

	/// <summary>
	/// On-screen x, captured in Start. mainPanelOutX is this plus 37, so a resting x of 120 gives
	/// an off-screen x of 157.
	/// </summary>
	float mainPanelInX;
	float mainPanelOutX;

	// Use this for initialisation
	protected override void Start () {
		
		mainPanelInX = mainPanel.transform.localPosition.x;
		mainPanelOutX = mainPanelInX + 37;
		
		// Starts the panel at the out position, so the first opening tween has the full 37 units
		// to cover.
		mainPanel.transform.localPosition = new Vector3( mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z );
		
		base.Start();
	}
	
	
	protected override void Enable() {
        guestButton.inputAction += OnInputAction;
		backButton.inputAction += OnInputAction;
		gamenetButton.inputAction += OnInputAction;
		signupButton.inputAction += OnInputAction;

        // The overlay event is static, so the matching removal in Disable is what stops a disabled
        // menu from loading the scene when the overlay closes.
        GamenetOverlay.onVisibilityChanged += ChangeGamenetVis;
    }
	
	
	protected override void Disable() {
        guestButton.inputAction -= OnInputAction;
		backButton.inputAction -= OnInputAction;
		gamenetButton.inputAction -= OnInputAction;
		signupButton.inputAction -= OnInputAction;

        GamenetOverlay.onVisibilityChanged -= ChangeGamenetVis;
    }

    void ChangeGamenetVis(bool isOpen)
    {
        // Only a close (isOpen false) with a logged-in client starts the game. Opening the
        // overlay, or closing it without a login, leaves this menu as it is.
        if (!isOpen && ZenroRa.DallenexClientAPI.instance.isLoggedIn)
        {
            GameModeSettings.mode = GameMode.SERVER;
            SceneLoader.GetInstance().LoadScene( "Game" );
        }
    }

	void Update() {
		if ( Input.GetKeyDown(KeyCode.Escape ) ) {
			GoBack();
		}
	}
	
	private void GoBack() {
        WindowManager2.GetInstance().GoToMainMenu();
    }


    void OnInputAction(InputElement target, InputElement.InputAction action, IInput input) {
		// Only the UP action is handled. Other actions from the same buttons are ignored.
		if ( action == InputElement.InputAction.UP ) {
            Debug.Log("OnInputAction");
			if (target == backButton) {
				GoBack();
			} else if (target == guestButton) {
                GameModeSettings.mode = GameMode.SERVER;
                SceneLoader.GetInstance().LoadScene( "Game" );
			} else if (target == gamenetButton || target == signupButton) {
                GamenetOverlay.Open();
                GamenetOverlay.instance.ShowView<GamenetOverlayWelcomeView>();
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
		
		// Polls once per frame until iTween has no tweens left on mainPanel, then reports the open
		// as complete. Any other tween running on the panel would also hold this loop.
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
        OnOpenComplete();
	}
	
	protected override System.Collections.IEnumerator ProcessClose() {
		yield return StartCoroutine( AnimateOut() );
	}
	
	protected System.Collections.IEnumerator AnimateOut() {
		
		// Hides the back button before the slide, so it can't trigger GoBack again while the
		// window is closing.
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
