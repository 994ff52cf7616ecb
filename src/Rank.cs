/*
 * A serializable rank definition read from JSON: id, name, and the required score taken from the
 * "score" key. Static colour pairs serve three rank tiers. Only reading is supported, since
 * ConvertToJSON throws, and isFinalRank is never set from JSON.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Rank : IJSONEncodable, IJSONEntity {


    public int id;
    public string name;
    public int requiredScore;
    public bool isFinalRank;
		
    public void PopulateFromJSON(JSONWrapper json) {

        json.Get("id", ref id);
        json.Get("name", ref name);
        json.Get("score", ref requiredScore);
    }

    public string ConvertToJSON() {
        throw new NotImplementedException();
    }

    public static Color rank3Col1 = new Color(1, .7647059f, .22352941f);
    public static Color rank3Col2 = new Color(.7294118f, .49019608f, .12156863f);

    public static Color rank2Col1 = new Color(.98039216f, .98039216f, .98039216f);
    public static Color rank2Col2 = new Color(.5764706f, .5764706f, .5764706f);

    public static Color rank1Col1 = new Color(.7764706f, .5058824f, .1254902f);
    public static Color rank1Col2 = new Color(.45490196f, .2784314f, 0);
}
