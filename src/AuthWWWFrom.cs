/*
 * Builds a signed POST form. Every field goes both into the wrapped WWWForm and into a sorted
 * dictionary. The constructor adds device, build and session fields, and AddAuthKey signs the
 * dictionary. Call AddAuthKey after all other fields, or later ones are left out of the signature.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AuthWWWFrom
{
    private readonly SortedDictionary<string, string> sorted = new SortedDictionary<string, string>();
    private WWWForm form;

    public AuthWWWFrom(WWWForm form)
    {
        this.form = form;

        this.Populate();

    }

    public string Get(String key)
    {
        // Throws KeyNotFoundException for a key never added.
        return sorted[key];
    }

    public void Add(string key, string v)
    {
        // Null values reach neither the form nor the signature.
        if (v == null)
        {
            GeekLog.LogWarning<AuthWWWFrom>("Attempt to add NULL to POST key:{0} ", key);
            return;
        }

        if (!sorted.ContainsKey(key))
        {
            sorted.Add(key, v);
        }
        else
        {
            sorted[key] = v;
        }

        form.AddField(key, v);
    }

    public void Populate()
    {
        this.Add("timeStamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        this.Add("project", GameSettings.instance.buildSettings.gameName);
        this.Add("device", SystemInfo.deviceModel);
        this.Add("platform", Application.platform.ToString());
        this.Add("version", GameSettings.instance.buildSettings.version);
        this.Add("bundle", GameSettings.instance.buildSettings.bundleVersion.ToString());
        this.Add("client", SessionHandler.clientId);
        this.Add("session", SessionHandler.sessionId);
        this.Add("connection", Application.internetReachability.ToString());
        this.Add("udid", SystemInfo.deviceUniqueIdentifier);
        this.Add("os", SystemInfo.operatingSystem);
    }


    public void AddAuthKey(string secret)
    {
        var clumpedString = string.Empty;

        // Keys and values are joined in sorted key order, skipping any earlier "key". For example,
        // fields a=1 and b=2 with secret s hash the string "a1b2s".
        foreach (var pair in this.sorted)
        {
            if (pair.Key == "key") continue;
            clumpedString += pair.Key + pair.Value;
        }
        clumpedString += secret;
        this.Add("key", clumpedString.MD5());
    }
}
