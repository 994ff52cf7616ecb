/*
 * A sound on/off toggle. Each button is selected when the sound manager's state matches it, and
 * selecting passes the button's own value to ToggleSound.
 */
using UnityEngine;

public class DefaultToggleSoundButton : DefaultToggleButton {
	public bool turnOn;
	
	// Use this for initialization
	public override void Start () 
	{
		if (turnOn) {
			isSelected = GlobalSoundManager.GetInstance().isSoundOn;
		} else {
			isSelected = !GlobalSoundManager.GetInstance().isSoundOn;
		}
		
		base.Start();
		
	}
	protected override void Select()
	{
		GlobalSoundManager.GetInstance().ToggleSound(turnOn);
		base.Select();
	}
}
