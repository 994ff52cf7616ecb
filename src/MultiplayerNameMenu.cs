/*
 * Slides a panel in and out like the other menus and draws an immediate-mode text field that edits
 * playerName, capped at 12 characters. The back button returns to the previously opened window
 * through WindowManager2. Start parks the panel 37 local units right of its resting x, and
 * AnimateIn and AnimateOut use those two values as their endpoints.
 */
using UnityEngine;


public class MultiplayerNameMenu : Window2 {
	
	public InputElement backButton;
	public GameObject mainPanel;

	float mainPanelInX;
	float mainPanelOutX;

    public string playerName;
	
	// Use this for initialisation
	protected override void Start () {
		
		mainPanelInX = mainPanel.transform.localPosition.x;
		mainPanelOutX = mainPanelInX + 37;
		
		mainPanel.transform.localPosition = new Vector3( mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z );
			
		base.Start();
	}
	
	
	protected override void Enable() {
		backButton.inputAction += OnInputAction;
	}
	
	
	protected override void Disable() {
		backButton.inputAction -= OnInputAction;
	}

    void OnGUI()
    {
        // Runs on every GUI event. The rect is in fixed screen pixels (x 600, y 300, 150 wide, 50
        // high). The returned string replaces playerName each time, so any character typed past
        // the 12th is dropped.
        playerName = GUI.TextField( new Rect( 600, 300, 150, 50 ), playerName, 12 );
    }

	
	void OnInputAction(InputElement target, InputElement.InputAction action, IInput input) {
        Debug.Log("SinglePlayerMenu.OnInputAction  action:" + action);
		if ( action == InputElement.InputAction.UP ) {
			Debug.Log("---target:" + target);
			// Back is the only button wired here, and it goes to the previous window rather than
			// the main menu.
			if (target == backButton) {
				WindowManager2.GetInstance().OpenPrevious();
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
		
		// Waits frame by frame for the panel tween to end before OnOpenComplete runs.
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
        OnOpenComplete();
	}
	
	protected override System.Collections.IEnumerator ProcessClose() {
		yield return StartCoroutine( AnimateOut() );
	}
	
	protected System.Collections.IEnumerator AnimateOut() {
		
		// Tweens back to mainPanelOutX. The back button stays active during this slide.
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
