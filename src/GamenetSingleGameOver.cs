/*
 * Wires one button to start an online match; the handler is attached in OnEnable and removed in
 * OnDisable, and the button is hidden when settings disable multiplayer. On release with energy
 * above zero, a logged-in player goes straight to the Game scene in server mode, and anyone else
 * goes to Cave with the multiplayer menu open. With no energy, an alert offers the energy store.
 */
using UnityEngine;
using ZenroRa;

public class GamenetSingleGameOver : MonoBehaviour
{
	public InputElement regButton;
	
	void OnEnable()
	{
		regButton.inputAction += OnInputAction;
		
		if (!GameSettings.instance.definition.isMultiplayerEnabled)
		{
			regButton.gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnDisable()
	{
		regButton.inputAction -= OnInputAction;
	}
	
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP && target == regButton) {
			
			if (PlayerProfile.GetInstance().energy.GetAmount() > 0) {
				if (DallenexClientAPI.instance.isLoggedIn) {
					GameModeSettings.mode = GameMode.SERVER;
					
					SceneLoader.GetInstance().LoadScene("Game");
				} else {
					GameModeSettings.overrideStartWindow = "MultiplayerMenu";
					SceneLoader.GetInstance().LoadScene("Cave");
				}
			} else {
				AlertNotEnoughEnergyMenuParams p = new AlertNotEnoughEnergyMenuParams();
				p.yesFunc = GoToEnergyStore;
				(WindowManager2.GetInstance("Alerts")).OpenWindow("AlertNotEnoughEnergyMenu", p);
			}
		}
	}
	
	private void GoToEnergyStore()
	{
		GameModeSettings.overrideStartWindow = "GetEnergyMenu";
		SceneLoader.GetInstance().LoadScene("Cave");
	}
}
