/*
 * Turns an alert definition into an AlertMenu overlay. One button shows a single button with that
 * button's text. Two buttons show a yes/no menu, with the first as yes and the second as no. Any
 * other count opens nothing.
 */
using UnityEngine;

public class AlertHandlerBattleMonkeys : IAlertHandler
{
	private AlertDefinition alert;
	
	public void HandleAlert(AlertDefinition definition) {
		Debug.Log("AlertHandlerBattleMonkeys.HandleAlert()");

		alert = definition;
		if(alert.buttons.Count == 1) {
			WindowManager2.GetInstance("Alerts").OpenWindowOverlay( "AlertMenu", new AlertMenuParams{ alert = alert, text = alert.body, okText = alert.buttons[0].text } );
		} else if(alert.buttons.Count == 2) {
			WindowManager2.GetInstance("Alerts").OpenWindowOverlay( "AlertMenu", new AlertMenuParams{ alert = alert, buttonConfig = AlertMenuButtonConfig.YESNO, text = alert.body, yesText = alert.buttons[0].text, noText = alert.buttons[1].text } );
		}
	}
	
	private void alertButtonClicked(string text) {
		Alerts.CloseAlert(alert, text);
	}
	
	
}
