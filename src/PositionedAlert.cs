/*
 * Component that tries to show one named alert group. With useJSON it loads the group from game
 * settings on enable and on each settings update. It then polls Alerts.TryTriggerAlert until that
 * succeeds and calls OnTriggered. Subclasses override OnTriggered and the interaction hook, which
 * hears clicks on every alert.
 */
using UnityEngine;
using System.Collections;

public class PositionedAlert : MonoBehaviour {

    [HideInInspector]
    public string name = string.Empty;

    [HideInInspector]
    public float delay = 1.0f;

    [HideInInspector]
    public bool useJSON = true;

    public AlertGroupDefinition definition;

    void Awake() {
        if (this.useJSON)
        {
            this.definition = new AlertGroupDefinition();
        }
    }

    protected virtual void OnEnable() 
    {
        // Loading here also runs Init, which bumps impression counts on every enable and on every
        // settings update. A definition from the inspector (no JSON) is kept.
        if( this.useJSON ) {
            this.OnSettingsUpdated();
        }
        Alerts.OnAlertInteraction += HandleAlertsOnAlertInteraction;
        if( this.useJSON ) {
            GameSettings.gameSettingsUpdated += OnSettingsUpdated;
            // Started by name so that OnDisable can stop it by the same name.
            this.StartCoroutine("CheckAndUpdate");
        }
    }

    protected virtual void HandleAlertsOnAlertInteraction(AlertDefinition alert, AlertButton response)
    {

    }

    protected virtual void OnDisable() 
    {
        Alerts.OnAlertInteraction -= HandleAlertsOnAlertInteraction;
        if (this.useJSON) {
            GameSettings.gameSettingsUpdated -= OnSettingsUpdated;
            this.StopCoroutine("CheckAndUpdate");
        }
    }

    private IEnumerator CheckAndUpdate() {
        yield return new WaitForSeconds(this.delay);

        // Reads the current definition on each try, so a settings update takes effect at the next
        // attempt. A name with no matching group leaves an empty group that never passes, so
        // polling continues.
        while( !Alerts.TryTriggerAlert(this.definition) ) {
            yield return new WaitForSeconds(this.delay+0.1f);
        }

        this.OnTriggered();
    }

    private void OnSettingsUpdated() 
    {
        this.definition = new AlertGroupDefinition();
        if( GameSettings.instance.definition.GetAlert(ref this.definition, this.name ) ) 
        {
            this.definition.Init();
        }
    }

    protected virtual void OnTriggered() 
    {

    }
}
