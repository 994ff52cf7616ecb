/// <summary>
/// Contract for receiving an AlertDefinition to act on through HandleAlert.
/// </summary>
public interface IAlertHandler
{
	void HandleAlert(AlertDefinition definition);
}
