/// <summary>
/// Keeps the alert it is handed without showing anything; its private click method forwards the
/// chosen text to Alerts.CloseAlert.
/// </summary>
public class AlertHandlerDefaultIOS : IAlertHandler {

    private AlertDefinition alert = null;
    
    public void HandleAlert(AlertDefinition definition) 
    {
        this.alert = definition;
    }
    private void alertButtonClicked(string text) 
    {
        Alerts.CloseAlert(alert, text);
    }
}
