/*
 * A named set of alerts. Init advances every member's impression criteria once, and GetValidAlerts
 * returns the members whose criteria are met, ordered by ascending priority.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AlertGroupDefinition : IJSONEntity {

    public string name = string.Empty;
    
    public List<AlertDefinition> alertDefinitions = new List<AlertDefinition>();
    
    public void Init() {
        foreach(var ad in this.alertDefinitions) {
            // Assumes criteria is set, which PopulateFromJSON always does; each call adds one
            // impression per alert.
            ad.criteria.Init();
        }
    }
    
    public List<AlertDefinition> GetValidAlerts() {
        var validAlerts = new List<AlertDefinition>();
        foreach( var ad in this.alertDefinitions ) {
            if(ad.criteria.IsMet()) {
                validAlerts.Add(ad);
            }
        }

        if(validAlerts.Count > 0) {
            // Lower priority numbers come first. Alerts.TryTriggerAlert later finds the minimum
            // itself, so this order does not decide which alert shows.
            validAlerts.Sort(delegate(AlertDefinition x, AlertDefinition y) {
                return x.priority >= y.priority ? 1 : -1;
            });
        }

        return validAlerts;
    }

    public bool IsValid() {
        return (this.name.Length > 0) && (this.alertDefinitions.Count > 0);
    }

    public void PopulateFromJSON(JSONWrapper json) {
        json.Get("name",ref this.name);
        json.Get<AlertDefinition>("alertDefinitions",ref this.alertDefinitions);
    }
}
