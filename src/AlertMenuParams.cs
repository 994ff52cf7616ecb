/// <summary>
/// What AlertMenu shows: its text, the buttons buttonConfig names with their labels, and the
/// function each button runs. A null label keeps the scene's; alert is set for an alert from the
/// settings, which is reported back to Alerts when a button is pressed.
/// </summary>
public class AlertMenuParams : Window2Params {
	public AlertDefinition alert;
	public string text;
	public string okText;
	public string yesText;
	public string noText;
	public AlertMenuButtonConfig buttonConfig;
	public AlertMenu.ClickAction okFunc;
	public AlertMenu.ClickAction yesFunc;
	public AlertMenu.ClickAction noFunc;
}
