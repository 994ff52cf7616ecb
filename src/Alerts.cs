/*
 * Chooses and shows at most one alert at a time. TryTriggerAlert checks a global switch, a global
 * cooldown and whether an alert is already open. It then narrows a group to enabled members that
 * are outside their own cooldown and under their show cap, picks at random among those with the
 * lowest priority number, and passes the choice to the handler registered for its type.
 * CloseAlert, called by the handler with the clicked button text, runs that button's effects and
 * frees the slot. Show counts persist in PlayerPrefs, while cooldown times live only in memory.
 */
using UnityEngine;
using System.Collections.Generic;

public class Alerts {

    public delegate void onAlertInteraction(AlertDefinition alert, AlertButton response);  
    public static event onAlertInteraction OnAlertInteraction;

    /// <summary>
    /// Time.time of the last shown alert. Because it starts at zero, nothing can show during the
    /// first timeBetweenAlerts seconds of play.
    /// </summary>
    private static float lastAlertTime = 0f;
    /// <summary>
    /// Keyed by generatedName and lost on restart, unlike the show counts.
    /// </summary>
    private static Dictionary<string, float> lastAlertTimes = new Dictionary<string, float>();
    /// <summary>
    /// Non-null while an alert is open; blocks every new alert until CloseAlert is called with this
    /// same instance.
    /// </summary>
    private static AlertDefinition currentAlert = null;
    private static readonly Dictionary<string, IAlertHandler> handlers = new Dictionary<string, IAlertHandler>();

    private static bool inited = false;

    public static void AddHandler(string type, IAlertHandler handler )
    {
        GeekLog.Log<Alerts>("Alerts::AddHandler( type: " + type + ", handler: " + handler + " )");

        // A second handler for the same type replaces the first.
        if (handlers.ContainsKey(type))
        {
            handlers[type] = handler;
        }else{
            handlers.Add(type, handler );
        }
    }
	
    public static bool CanTriggerAlerts() {
        if( !(bool)GameSettings.instance.definition.alertsEnabled ) 
        {
            return false;
        }
        
        if( currentAlert != null ) 
        {
            return false;
        }
        
        if( Time.time - lastAlertTime < (float)GameSettings.instance.definition.timeBetweenAlerts ) 
        {
            return false;
        }
        return true;
    }

    public static bool TryTriggerAlert(AlertGroupDefinition definition) 
    {
        if (!inited) 
        {
            inited = true;
            // The first call registers the Android dialog for the default "BlueBox" type. Because
            // AddHandler replaces, another handler for that type takes effect only if added after
            // this call.
            AddHandler("BlueBox", new AlertHandlerDefaultAndroid());
        }
        
        if(!definition.IsValid()) 
        {
            return false;
        }

        if(!CanTriggerAlerts()) 
        {
            GeekLog.Log<Alerts>("Can't trigger alerts, alert triggered recently?: " + (Time.time - lastAlertTime ) + "/" + GameSettings.instance.definition.timeBetweenAlerts );
            return false;
        }

        var allValid = definition.GetValidAlerts();
        if(allValid.Count == 0) 
        {
            GeekLog.Log<Alerts>("No valid Alerts");
            return false;
        }
  
        var noTimeColliding = new List<AlertDefinition>();

        var ad = allValid[0];
        while(ad != null) {
            // An alert is dropped when it is disabled, was shown within the last
            // timeBetweenMatchingAlerts seconds, or has already been shown count times.
            if(!ad.enabled || (Alerts.TimeSinceAlertTriggered(ad) < (float)GameSettings.instance.definition.timeBetweenMatchingAlerts) || (Alerts.TriggeredCounter(ad) >= ad.count)) {
                GeekLog.Log<Alerts>("Can't trigger alert " + ad.generatedName + " Triggered: " + Alerts.TriggeredCounter(ad) + "/" + ad.count + " Time: " + Alerts.TimeSinceAlertTriggered(ad) + "/" + GameSettings.instance.definition.timeBetweenMatchingAlerts);
            } else {
                noTimeColliding.Add(ad);
            }
            allValid.RemoveAt(0);
            ad = allValid.Count > 0 ? allValid[0] : null;
        }
        
        // now all non-colliding alerts are ready to display
            
        // match alerts by priority
        var mostImportantPriority = int.MaxValue;
        // Lower numbers win: survivors with priorities 2, 0, 0 and 5 leave only the two priority-0
        // alerts as candidates.
        foreach( var dad in noTimeColliding ) 
        {
            mostImportantPriority = (dad.priority < mostImportantPriority) ? dad.priority : mostImportantPriority;
        }
        var matchingMostImportantPriority = new List<AlertDefinition>();
        foreach( var dad in noTimeColliding ) 
        {
            if(mostImportantPriority == dad.priority) 
            {
                matchingMostImportantPriority.Add(dad);
            }
        }
        // randomize display the alerts that match
        if(matchingMostImportantPriority.Count > 0) 
        {   
            // Random.Range has an exclusive upper bound here, so every index from 0 to Count - 1
            // can be chosen.
            ad = matchingMostImportantPriority[Random.Range(0,matchingMostImportantPriority.Count)];
            GeekLog.Log<Alerts>("Triggering alert "+ ad.generatedName + " Triggered: " + Alerts.TriggeredCounter(ad) + "/" + ad.count + " Time: " +  Alerts.TimeSinceAlertTriggered(ad) + "/" + GameSettings.instance.definition.timeBetweenMatchingAlerts);
            
            var handler = handlers.ContainsKey(ad.type) ? handlers[ad.type] : null;

            if( handler != null )
            {
                // State is recorded before HandleAlert so a handler that closes the alert at once
                // finds currentAlert set. The count rises on display, not on click.
                lastAlertTime = Time.time;
                currentAlert = ad;
                Alerts.SetTimeSinceAlertTriggered(currentAlert);
                Alerts.IncrementTriggeredCounter(currentAlert);
                Rawplot.Track(currentAlert.impressionTracking);

                handler.HandleAlert(currentAlert);
            }
            else
            {
                GeekLog.LogWarning<Alerts>("Not alert handler found for type: " + ad.type );
            }

            // Returns true once an alert was chosen, whether or not a handler existed for its
            // type.
            return true;
        }
        GeekLog.Log<Alerts>("Alerts - No alerts to display at this time");
        return false;
    }

    public static void CloseAlert(AlertDefinition alert, string selectionText) {
        // A call for any other alert is ignored and leaves the open alert blocking new ones.
        if(currentAlert!= null && currentAlert == alert) {

            foreach( var at in currentAlert.buttons ) 
            {
                // Only the first button whose text matches acts. When none matches, the alert is
                // still closed below.
                if( selectionText == at.text )
                {
                    if (OnAlertInteraction!=null){
                        OnAlertInteraction(currentAlert, at);
                    }
                    if(at.voidAlert){
                        // int.MaxValue is never below a cap, so the filter in TryTriggerAlert
                        // drops this alert for good.
                        SetTriggeredCounter(currentAlert,int.MaxValue);
                    }

                    Rawplot.Track( at.tracking );
                    foreach( var ra in at.actions ) 
                    {
                        if( ra.IsValid() ) 
                        {
                            RemoteActionManager.HandleRemoteAction( ra );
                        }
                    }
                    break;
                }
            }

            currentAlert = null;
        }
    }
    static float TimeSinceAlertTriggered(AlertDefinition definition) {
        // For a never-shown alert this subtracts float.MinValue, giving a huge age that always
        // passes the cooldown.
        return Time.time - (lastAlertTimes.ContainsKey(definition.generatedName) ? lastAlertTimes[definition.generatedName] : float.MinValue);
    }

    static void SetTimeSinceAlertTriggered(AlertDefinition definition) {
        lastAlertTimes[definition.generatedName] = Time.time;
    }

    public static int TriggeredCounter(AlertDefinition definition) {
        // The PlayerPrefs key is built from generatedName, so every name and version pair has its
        // own count.
        return PlayerPrefs.GetInt("AlertTriggeredCount_" + definition.generatedName, 0);
    }

    public static void IncrementTriggeredCounter(AlertDefinition definition) {
        PlayerPrefs.SetInt("AlertTriggeredCount_" + definition.generatedName, TriggeredCounter(definition)+1);
    }

    public static void SetTriggeredCounter(AlertDefinition definition, int amount) {
        PlayerPrefs.SetInt("AlertTriggeredCount_" + definition.generatedName, amount);
    }

}
