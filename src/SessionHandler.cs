/*
 * Keeps a persistent client id and a session id in PlayerPrefs, creating either one when missing.
 * It starts a new session when the app resumes after more than MIN_TIME seconds paused. Init
 * creates the single instance, which StaticScript keeps across scenes, and onNewSession notifies
 * listeners of each new session.
 */
using UnityEngine;
using System;


public class SessionHandler : StaticScript
{
    public const double MIN_TIME = 180.0f;
    static SessionHandler instance = null;
    static DateTime lastPauseTime = DateTime.Now;

    public static event Action onNewSession;

    public static string clientId
    {
        set
        {
            PlayerPrefs.SetString("TrackingClient", value);
            PlayerPrefs.Save();
        }
        get
        {
            var id = PlayerPrefs.GetString("TrackingClient", string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                // Goes through the setter, so the new id is stored and saved before being
                // returned.
                id = SessionHandler.clientId = GenerateNewKey(64);

                
                GeekLog.LogWarning<SessionHandler>("SessionHandler - New clientID set");
            }
            return id;
        }
    }

    public static string sessionId
    {
        set
        {
            PlayerPrefs.SetString("TrackingSession", value);
            PlayerPrefs.Save();
        }
        get
        {
            var id = PlayerPrefs.GetString("TrackingSession", string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = SessionHandler.sessionId = GenerateNewKey(32);
                GeekLog.LogWarning<SessionHandler>("SessionHandler - New sessionId set");
            }
            return id;
        }
    }

    public static void Init()
    {
        if (!instance)
        {
            instance = new GameObject("SessionHandler").AddComponent<SessionHandler>();
        }
    }

    static string GenerateNewKey(int length)
    {
        var newKey = SystemInfo.deviceName + Time.time + UnityEngine.Random.value;
        var md5 = newKey.MD5();
        newKey = DateTime.Now + Application.systemLanguage.ToString() + UnityEngine.Random.value;
        md5 += newKey.MD5();

        // Two 32-character MD5 hex digests are joined, so length 64 uses both and 32 uses only the
        // first. Lengths above 64 make Substring throw.
        return md5.Substring(0, length);
    }

    public static double sessionAge
    {
        get
        {
            // Seconds since the last pause or the last new session, whichever came later.
            return (DateTime.Now - lastPauseTime).TotalSeconds;
        }
    }

    private void OnDestroy()
    {
        SessionHandler.instance = null;
    }

    private void StartNewSession()
    {
        // Resetting the pause time makes sessionAge count from the new session.
        SessionHandler.lastPauseTime = DateTime.Now;
        SessionHandler.sessionId = SessionHandler.GenerateNewKey(32);
        GeekLog.LogWarning<SessionHandler>("SessionHandler::StartNewSession() - ClientID: " + clientId + " SessionId: " + sessionId);
        if (onNewSession != null) onNewSession();
    }

    private void OnApplicationPause(bool pause )
    {
        GeekLog.LogWarning<SessionHandler>("SessionHandler::OnApplicationPause( " + pause + " )");
        if( pause )
        {
            SessionHandler.lastPauseTime = DateTime.Now;
        }
        else
        {
            GeekLog.LogWarning<SessionHandler>("SessionHandler::OnApplicationPause( " + pause + " ) - " + sessionAge + "/" + MIN_TIME);
            // A resume after 200 seconds paused exceeds 180 and starts a new session, while after
            // 60 seconds the old id is kept. Within this class the session id otherwise changes
            // only when it is empty.
            if(sessionAge > MIN_TIME )
            {
                this.StartNewSession();
            }
        }
           
    }
}
