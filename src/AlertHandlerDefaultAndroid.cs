/// <summary>
/// Shows the alert as a native Android dialog with one or two buttons.
/// </summary>
public class AlertHandlerDefaultAndroid : IAlertHandler {

    private AlertDefinition alert = null;
    
    public void HandleAlert(AlertDefinition definition) 
    {
        this.alert = definition;
        // It subscribes for a single click and unsubscribes in the callback.
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
        // An alert with only one button gets no second button.
        EtceteraAndroid.showAlert(ReflectiveStrings.GetValue(definition.title),ReflectiveStrings.GetValue(definition.body),definition.buttons[0].text,definition.buttons.Count > 1 ? definition.buttons[1].text : string.Empty);
    }

    private void alertButtonClicked(string text) 
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
        Alerts.CloseAlert(this.alert, text);
    }
}
