/*
 * Provides the connection plumbing for multiplayer managers: a SmartFox client, an address picked
 * from a ServerMode, and handlers for connection, login, extension responses and room joins.
 * Subclasses create the client and call AddEventListeners, then Connect. A successful connection
 * calls the virtual Login, and a failed one calls OnConnectionFail. FixedUpdate pumps the client
 * so its queued events reach these handlers, and gameRoom is set on joining a game room and
 * cleared on connection loss.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class SmartFoxManager : MonoBehaviour {
	public bool isDebug;
	public string serverVersion = "0.1.0";
	public int serverBundleVersion = 1;
	
	public string localIp = "127.0.0.1";
	public string devIp = "127.0.0.1";
	public string productionIp = "127.0.0.1";
	public int serverPort = 9933;
	public string zoneName = "ProjectU";

	protected string ip;
	
	public ServerMode mode;

	public SmartFox smartFox;
	protected Room gameRoom;
	
	protected GUIText logGui;
	protected string textLog = string.Empty;
	
	void Awake()
	{
		
	}
	
	/// <summary>
	/// The client holds incoming events until ProcessEvents is called, so handlers run here at the
	/// fixed timestep rate, and only while smartFox is set.
	/// </summary>
	void FixedUpdate()
	{
		if(smartFox != null)
		{
			smartFox.ProcessEvents();
		}
	}
	
	/// <summary>
	/// Copies the address for the current mode into ip. Connect reads ip, so this must run first
	/// unless a subclass sets ip itself.
	/// </summary>
	public void Init()
	{
		switch(mode) 
		{
		case ServerMode.Local:
			this.ip = localIp;
			break;
		case ServerMode.Dev:
			this.ip = devIp;
			break;
		case ServerMode.Server:
			this.ip = this.productionIp;
			break;
		}
	}

	public virtual void Connect()
	{
		Debug.Log("Connect");
		//Connection to the server
		smartFox.Connect(ip, serverPort);
	}
	
	/// <summary>
	/// Removes the listeners before disconnecting, so the resulting events do not call back into a
	/// component that is being destroyed.
	/// </summary>
	void OnDestroy()
	{
		if(smartFox != null)
		{
			smartFox.RemoveAllEventListeners();
			
			smartFox.Disconnect();
			smartFox = null;
		}
	}
	
	protected void AddEventListeners()
	{
		// Clearing first keeps repeated calls from registering each handler twice on the same
		// client.
		smartFox.RemoveAllEventListeners(); // multiple instances of manager lol
		smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
		smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
		smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
	}
	
	private void OnDebugMessage(BaseEvent evt) {
		string message = (string)evt.Params["message"];
		System.Console.WriteLine("[SFS DEBUG] " + message);
	}
	
	/**
	 * When there's an attempt to connect
	 */
	
	public virtual void OnConnection(BaseEvent evt)
	{
		
		Debug.Log("SFS.OnConnection");
		
		//Get the status of the connection
		bool success = (bool) evt.Params["success"];
		// Reads both keys unconditionally. On success the subclass's Login sends credentials;
		// otherwise OnConnectionFail handles the failure.
		string error = (string) evt.Params["errorMessage"];
		
		AddTextLog("On Connection callback got: " + success + " (error : <" + error + ">)");
		if(success) {
			Login();
		}else{
			OnConnectionFail();
		}
	}

	protected virtual void OnConnectionFail()
	{

	}
	
	protected virtual void Login()
	{
		
	}
	
	public virtual void OnConnectionLost(BaseEvent evt)
	{
		gameRoom = null;
	}
	
	public void OnLogin(BaseEvent evt)
	{
		Debug.Log("SFS.OnLogin()");
		
		try
		{
			Debug.Log("---evt.Params['success']:" + evt.Params["success"]);
			
			// Treats a missing success key as success; only an explicit false is logged as an
			// error. Any exception, such as a failed cast, is caught and logged so it does not
			// escape the event dispatch.
			if(evt.Params.ContainsKey("success") && !(bool)evt.Params["success"]) 
			{
				string error = (string) evt.Params["errorMessage"];
				AddTextLog("Login error: " + error);
			}
			else
			{
				AddTextLog("Logged in successfully");
				
				User user = (User)evt.Params["user"];
				
				PlayerProfile.GetInstance().username = user.Name;
			}
			
		}
		catch(System.Exception e)
		{
			Debug.Log("Exception handling login request: " + e.Message + " " + e.StackTrace);
		}
	}
	
	
	public virtual void OnLoginError(BaseEvent evt) 
	{
	}
	
	public virtual void OnExtensionResponse(BaseEvent evt)
	{
		
	}
	
	/// <summary>
	/// Keeps only game rooms, so joining a lobby leaves the current game room untouched.
	/// </summary>
	private void OnJoinRoom(BaseEvent evt) {
		Room room = (Room)evt.Params["room"];
		if(room != null && room.IsGame)
		{
			gameRoom = room;
		}
	}
	
	/// <summary>
	/// Builds idLength random letters, choosing upper or lower case by coin flip. Int Range
	/// excludes its upper bound, so codes 65 to 89 and 97 to 121 give A to Y and a to y. An
	/// idLength of 0 returns an empty string.
	/// </summary>
	protected string GetRandomId(int idLength)
	{
		string randomId = "";
		for(int i=0; i<idLength; i++)
		{
			int randNumToChar = 0;
			if(Random.Range(0, 2) == 0)
			{
				randNumToChar = Random.Range(65, 90);
			}
			else
			{
				randNumToChar = Random.Range(97, 122);
			}
			
			randomId += System.Convert.ToChar(randNumToChar);
		}
		return randomId;
	}
	
	/// <summary>
	/// Logs with an SFS prefix and appends the entry to textLog, one per line.
	/// </summary>
	protected void AddTextLog(string addLog)
	{
		Debug.Log("SFS " + addLog);
		textLog += addLog + "\n";
		UpdateTextLog();
	}
	
	protected void ClearTextLog()
	{
		textLog = string.Empty;
		UpdateTextLog();
	}
	
	protected void UpdateTextLog()
	{
	}
	
	/// <summary>
	/// Makes no call when there is no client or it is not connected, so calling it again after a
	/// disconnect does nothing.
	/// </summary>
	public void Disconnect()
	{
		if(smartFox != null && smartFox.IsConnected) { 
			smartFox.Disconnect();
		}
	}

	void OnApplicationQuit()
	{
		this.Disconnect();
	}
}

/// <summary>
/// Selects which of the three serialized addresses Init copies into ip.
/// </summary>
public enum ServerMode{
	Local,
	Dev,
	Server
}
