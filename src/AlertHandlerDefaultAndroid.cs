/// <summary>
/// Shows the alert as a native Android dialog with two buttons.
/// </summary>
public class AlertHandlerDefaultAndroid : IAlertHandler {

    private AlertDefinition alert = null;
    
    public void HandleAlert(AlertDefinition definition) 
    {
        this.alert = definition;
        // It subscribes for a single click and unsubscribes in the callback.
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
        // Needs at least two buttons. An alert with only one button throws here.
        EtceteraAndroid.showAlert(ReflectiveStrings.GetValue(definition.title),ReflectiveStrings.GetValue(definition.body),definition.buttons[0].text,definition.buttons[1].text);
    }

    private void alertButtonClicked(string text) 
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
        Alerts.CloseAlert(this.alert, text);
    }
}
