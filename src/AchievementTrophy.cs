/*
 * Makes a clickable trophy for one achievement. On Start it looks up the achievement by type index
 * and, when it is incomplete, swaps in the shared black material. A DOWN press on its own input
 * element opens an info overlay. The static isWindowOpen flag is reset through the overlay's close
 * callback and blocks every trophy from opening a second overlay.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(InputElement))]
public class AchievementTrophy : MonoBehaviour {

	public AchievementType achievementType;
	
	private InputElement inputElement;
	private Achievement achievement;
	private static bool isWindowOpen = false;
	/// <summary>
	/// Static, so setting it false blocks all trophies at once.
	/// </summary>
	public static bool isAvailable = true;
	
	// Use this for initialization
	void Start () {	
		achievement = AchievementManager.GetInstance().achievements[(int)achievementType];
		if (!achievement.IsComplete()) {
			renderer.sharedMaterial = AchievementHolder.GetInstance().blackMaterial;
		}
		inputElement = GetComponent<InputElement>();
		inputElement.inputAction += OnInputAction;	
	}
	
	private void OnDestroy()
	{
		inputElement.inputAction -= OnInputAction;	
	}
	
	private void OnInputAction( InputElement target, InputElement.InputAction action, IInput input )
	{
		if(action == InputElement.InputAction.DOWN && target == inputElement)
		{
			if(!isWindowOpen && isAvailable) {
				isWindowOpen = true;

				WindowManager2.GetInstance("Alerts").OpenWindowOverlay( "AchievementInfoMenu", new AchievementInfoMenuParams{ achievement = achievement, closeFunc = OnCloseOverlay } );
			}
		}
	}
	
	private void OnCloseOverlay() {
		isWindowOpen = false;
	}
}
