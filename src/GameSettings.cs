/*
 * Holds the game's build settings and a settings definition, and refreshes that definition from a
 * web service. On Start and on every new session it posts the game's auth key and any
 * additionalProperties to apiLocation plus the game name, and passes a decoded dictionary response
 * to definition.UpdateJSON. When offline, when the request fails, or when decoding fails, it still
 * finishes through OnSettingsUpdated, which saves PlayerPrefs and raises gameSettingsUpdated for
 * listeners. A flag keeps a second refresh from starting a new request while one is in flight.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameSettings : StaticScript
{
	public static event Action gameSettingsUpdated;
	
	#region static
	static public GameSettings instance
	{
		get
		{
			// In play mode the Resources prefab is instantiated, otherwise the prefab itself is
			// returned; the first result is cached for every later call.
			return ResourceScriptManager.GetInstance<GameSettings>(Application.isPlaying);
		}
	}
	#endregion



	#region Private Vars
	public BuildPack buildSettings;
	public GameSettingsDefinition definition;

	/// <summary>
	/// Set at construction and reset only after a successful decode, so secondsSinceLastUpdate
	/// measures from creation until the first good load.
	/// </summary>
	private DateTime lastUpdate = DateTime.Now;
	/// <summary>
	/// Guards LoadGameSettings so overlapping refreshes do not send parallel requests; a refresh
	/// during a load does nothing and raises no event.
	/// </summary>
	private bool isLoadingSettings = false;
	#endregion

	#region Public Vars
	public bool useDebugSettings = true;
	public string apiLocation = "https://settings.example/";
	public static readonly Dictionary<string, string> additionalProperties = new Dictionary<string, string>();
	#endregion

    /// <summary>
    /// Time since last update in seconds.
    /// </summary>
    /// <value> The time since last update. </value>
    public double secondsSinceLastUpdate { get { return ( DateTime.Now - lastUpdate ).TotalSeconds; } }
    
    /// <summary>
    /// Init this instance.
    /// </summary>
    public static void Init() 
        {
        // Reading instance is what loads and caches the object, so calling Init early makes sure
        // it exists.
        if ( null == instance )
            {
            GeekLog.Log<GameSettings>("oh dear");
            }
        }
    
    /// <summary>
    /// Sets the build settings.
    /// </summary>
    /// <param name="sett"> The sett. </param>
    public void SetBuildSettings( BuildPack sett )
        {
        buildSettings = sett;
        }

    /// <summary>
    /// Gets the build settings.
    /// </summary>
    /// <returns> The build settings. </returns>
    public BuildPack GetBuildSettings()
        {
        return buildSettings;
        }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
        {
        base.Awake();
        
        // Runs before Start's network refresh, so the definition is prepared before any remote
        // data arrives.
        definition.UpdateJSON();
        name = "GameSettings";
        }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start() 
        {
        RefreshGameSettings();
        }

    /// <summary>
    /// Raises the view event.
    /// </summary>
    private void OnView()
        {
        GeekLog.Log<GameSettings>("OnView()");
        // Triggered by SessionHandler.onNewSession, so each new session fetches fresh settings.
        RefreshGameSettings();
        }
    
    /// <summary>
    /// Raises the settings updated event.
    /// </summary>
    private void OnSettingsUpdated() 
        {
        GeekLog.Log<GameSettings>("OnSettingsUpdated() - Definition: "+definition);
        definition.UpdateJSON();
        // Persists any PlayerPrefs writes, such as those from DefaultedPlayerPref settings, before
        // listeners react.
        PlayerPrefs.Save();
        // The null check is needed because the event is null when nobody has subscribed.
        if ( gameSettingsUpdated != null ) gameSettingsUpdated.Invoke();
        }
    
    /// <summary>
    /// Refreshs the game settings.
    /// </summary>
    public void RefreshGameSettings()
        {
        GeekLog.Log<GameSettings>( "RefreshGameSettings() "+ Application.internetReachability + " - " + NetworkReachability.NotReachable );
        if( Application.internetReachability != NetworkReachability.NotReachable )
            {
            StartCoroutine( LoadGameSettings() );
            }
        else
            {
            // Without a connection listeners are still notified, so they run on the existing
            // definition instead of waiting.
            OnSettingsUpdated();
            }
        }
    
    /// <summary>
    /// Loads the game settings.
    /// </summary>
    /// <returns> The game settings. </returns>
    IEnumerator LoadGameSettings()
        {
        if( !isLoadingSettings ) 
            {
            isLoadingSettings = true;
            
            WWWForm form = new WWWForm();

			AuthWWWFrom authForm = new AuthWWWFrom(form);
			foreach(KeyValuePair<string,string> prop in GameSettings.additionalProperties)
			{
				authForm.Add(prop.Key, prop.Value);	
			}

            authForm.AddAuthKey(GameSettings.instance.buildSettings.projectKey);

            WWW www = new WWW( apiLocation + GetBuildSettings().gameName, form );
            GeekLog.Log<GameSettings>("LoadGameSettings( " + www.url + " )");
            yield return www;
			
			
			// Also catches the cast below, which throws if the response decodes to something other
			// than a dictionary, such as a top-level array; that case is logged as a warning.
			try
			{
				Debug.Log("---www.text:" + www.text);
				if ( null == www.error ) 
                    {
                    IDictionary result = (IDictionary)MiniJSON.jsonDecode( www.text );
                    if ( MiniJSON.lastDecodeSuccessful() && null != result )
                        {
                        // The raw text is passed on only after it has been checked to decode into
                        // a dictionary.
                        definition.UpdateJSON( www.text );
                        lastUpdate = System.DateTime.Now;
                        GeekLog.Log<GameSettings>( "UpdateJSON: " + www.text );
                        }
                    else 
                        {
                        GeekLog.LogWarning<GameSettings>("ERROR DECODING JSON SETTINGS");
                        }
                    
                    }
                else 
                    {
                    GeekLog.Log<GameSettings>( "WWW.Error: " + www.error );
                    }
                
                }
			catch ( Exception e ) 
				{
                GeekLog.LogWarning<GameSettings>( e.ToString() );
                }
    
			// Runs on success and on failure alike, so listeners are told once for each completed
			// request.
			OnSettingsUpdated();
			
            isLoadingSettings = false;
            }      
        }

	#region Delegate Registration

    void OnEnable()
        {
        // SessionHandler is initialised before the subscription so the new-session event is ready
        // to be listened to.
        SessionHandler.Init();


        SessionHandler.onNewSession += OnView;
        }

    void OnDisable()
        {
        SessionHandler.onNewSession -= OnView;
        }
	#endregion
}
