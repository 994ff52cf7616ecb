/*
 * A single alert read from JSON. It holds the texts, priority, display type, buttons and
 * impression tracking, a cap on how often it may show, and the impression criteria that must be
 * met first. Alerts filters and ranks these objects and keys their persistent show count by
 * generatedName.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AlertDefinition : IJSONEntity {

    public ICriteria criteria;

    public string name = string.Empty;
    
    public int priority = -1;

    public string title = string.Empty;

    public string body = string.Empty;

    public string version = "1.0";

    public int  count = -1;

    public bool enabled = true;

    public string type = "BlueBox";

    public RawplotItem impressionTracking = new RawplotItem();

    public List<AlertButton> buttons = new List<AlertButton>();

    /// <summary>
    /// Joins name and version, so "rate" and "1.0" give "rate1.0". Raising the version therefore
    /// starts a fresh show count in Alerts.
    /// </summary>
    public string generatedName
    {
        get
        {
            return this.name + this.version;
        }
    }

    public bool IsValid()
    {
        // At least one button is required; the Android handler shows a second one when there is one.
        return this.criteria != null && !(this.buttons.Count < 1);
    }

    public void PopulateFromJSON(JSONWrapper json) {
        json.Get("name",ref this.name);
        json.Get("priority",ref this.priority);
        json.Get("title",ref this.title);
        json.Get("body",ref this.body);
        json.Get<AlertButton>("buttons",ref this.buttons);
        json.Get<RawplotItem>("tracking",ref this.impressionTracking);
        json.Get("version",ref this.version);
        json.Get("enabled", ref this.enabled);
        json.Get("type",ref this.type);
        // impression count
        if(!json.Get("count", ref this.count)){
            // Without a "count" key the cap comes from the game settings. A cap of zero or less
            // keeps the alert from ever passing the filter in Alerts.TryTriggerAlert.
            this.count = GameSettings.instance.definition.defaultAlertMaxCount;   
        }
        
        // default criteria
        int impressionValue = GameSettings.instance.definition.defaultImpressionAlertCount;
        
        // Built after name is read, so the criteria's stored counter is keyed by this alert's
        // name. That counter ignores version and so survives a version change.
        this.criteria = new ImpressionCriteria {requiredCount = impressionValue, name = this.name};
        // overwrite with criteria if there.
        var criteria = new JSONWrapper();
        // A "criteria" object replaces the default required count with its own "count".
        if(json.Get("criteria",ref criteria))
        {
            criteria.Get("count",ref impressionValue);
            this.criteria = new ImpressionCriteria {requiredCount = impressionValue, name = this.name};
        }
    }
}
