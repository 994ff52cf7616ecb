/*
 * Looks up a named alert group. It parses the "alerts" list from the settings data on every call
 * and hands back the first group whose name matches; on false, definition is left untouched.
 */
using System.Collections.Generic;

public static class GameSettingsDefinitionAlertExtension {

    public static bool GetAlert(this GameSettingsDefinition settings, ref AlertGroupDefinition definition, string name) {

        var alerts = new List<AlertGroupDefinition>();
        if(!settings.data.Get<AlertGroupDefinition>("alerts",ref alerts)) {
            return false;
        }

        foreach( var ad in alerts ) {

            if(ad.name == name) {
                definition = ad;
                return true;
            }
        }
        return false;
    }
}
