/*
 * Client for a remote JSON API, held as one static instance that Init creates. Every call goes
 * through HandleRequest, which runs SendRequest as a coroutine on a hidden DallenexClient object.
 * SendRequest posts the request's params plus identity fields and an auth key, then parses the
 * reply. PreprocessResult updates the session key and local user before the typed result is parsed
 * and the callback runs. Login changes are found by comparing the local user before and after each
 * reply. They are announced through OnUserLoginStateChange, which also bumps the requestID that
 * each reply must echo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenroRa;

namespace ZenroRa
{
	public class DallenexClientAPI
	{
		public delegate void onClientInit();
		public static event onClientInit OnClientInit;
		
		public static event onProgressGain OnProgressGain;

		public enum LoginChangeState{LOGGED_IN, LOGGED_OUT};
		public delegate void onUserLoginStateChange(LoginChangeState change, User user);
		public static event onUserLoginStateChange OnUserLoginStateChange;
		
		public delegate void onProgressGain();
		
		public delegate void onRequestComplete<T, U>(T request, U result, RequestState state) where T : RequestBase where U : IRequestResult, new();
		
		private static DallenexClientAPI _instance = null;
		
		public static DallenexClientAPI instance{get { return _instance; }}
		
		public static bool Init(int projectID, int editionID, string projectKey)
		{
			// Overload that uses the default UserProvider.
			return Init(projectID, editionID, projectKey, new UserProvider());
		}
		
		public static bool Init(int projectID, int editionID, string projectKey, IUserProvider userProvider)
		{
			// Only the first call creates the instance; later calls return false and change
			// nothing.
			if (instance != null)
				return false;
			
			GeekLog.Log<DallenexClientAPI>("DallenexClientAPI.Init( " + projectID + "," + editionID + ")");
				
			_instance = new DallenexClientAPI(userProvider);
			
			instance.projectID  = projectID;
			instance.editionID = editionID;
			instance.projectKey = projectKey;

			// When online, OnClientInit fires after the ping completes, whatever its outcome. When
			// offline, it fires during this call.
			if (instance.isOnline)
			{
				instance.HandleRequest<PingRequest, PingRequestResult>(new PingRequest(),
				(s,r,t)=>{
					instance.RaiseInitEvent();
				});
			}
			else
			{
				instance.RaiseInitEvent();
			}
			return true;
		}
		
		public bool isLoggedIn
		{
			// Logged in means the local user's id is anything other than -1.
			get{ return userManager.localUser.id != -1;}
		}
		
		public bool isOnline
		{
			get{return Application.internetReachability != NetworkReachability.NotReachable;}
		}
		
		private void RaiseInitEvent()
		{
			if(OnClientInit != null)
				OnClientInit();
		}

		/// <summary>
		/// Host for the request coroutines. The constructor creates it as a new GameObject carrying
		/// a DallenexClient.
		/// </summary>
		public readonly MonoBehaviour dallenexIO;
		
		public readonly ClientDetails details;
		
		public readonly UserManager userManager;
		
		public int projectID = -1;
		public int editionID = -1;
		public string projectKey = string.Empty;
		
		public readonly Version clientApiVersion = "1.0.0";
		public Version serverApiVersion = "1.0.0";

		private const string apiLocation = "https://api.scoreboard.example";
		
		/// <summary>
		/// Sent with every request, and each reply must echo it. OnStateChange increments it, so
		/// replies to requests sent before a login change fail validation.
		/// </summary>
		private int requestID = 0;
		
		public DallenexClientAPI() : this (new UserProvider())
		{
			
		}
		
		/// <summary>
		/// The public constructors do not set the static instance; only Init does.
		/// </summary>
		public DallenexClientAPI(IUserProvider userProvider)
		{
			details = new ClientDetails();
			userManager = new UserManager(userProvider);

			dallenexIO = new GameObject().AddComponent<DallenexClient>();
		}
		
		public void Login(string username, string auth)
		{
			// The completion callback only logs. Any login effect comes from PreprocessResult
			// reading the reply's session block.
			HandleRequest<LoginRequest, LoginRequestResult>(
				new LoginRequest(username, auth),
				OnLoginRequestComplete
			);
		}
		
		public void Logout()
		{
			// Logs out locally with no server call. It clears the user and stored session key,
			// then raises LOGGED_OUT, which also logs out of Facebook and bumps requestID.
			userManager.ClearUser();
			details.sessionKey = string.Empty;
			OnStateChange(LoginChangeState.LOGGED_OUT);
		}
		
		public void Register(string username, string password, string email)
		{
			HandleRequest<RegisterRequest, RegisterRequestResult>(
				new RegisterRequest(username, password, email, false),
				OnRegisterRequestComplete
			);
		}
		
		public void OnNewSession()
		{
			// Pings with an empty callback so the reply can refresh session and user data through
			// PreprocessResult, then flushes PlayerPrefs.
			HandleRequest<PingRequest, PingRequestResult>(new PingRequest(), (a,b,c)=>{});
			PlayerPrefs.Save();
		}

		private void OnRegisterRequestComplete(RegisterRequest request, RegisterRequestResult result, RequestState state)
		{
			GeekLog.Log<DallenexClientAPI>("Register Complete: " + state.result);
		}
		
		private void OnLoginRequestComplete(LoginRequest request, LoginRequestResult result, RequestState state)
		{
			GeekLog.Log<DallenexClientAPI>("Login Complete: " + state.result);
		}
		
		public void HandleRequest<T, U>(T request, onRequestComplete<T, U> onComplete) where T : RequestBase where U : IRequestResult, new()
		{
			// Returns at once. onComplete runs later, once, from the coroutine.
			dallenexIO.StartCoroutine(SendRequest(request, onComplete));
		}
		
		private System.Collections.IEnumerator SendRequest<T, U>(T request, onRequestComplete<T, U> onComplete) where T : RequestBase where U : IRequestResult, new()
		{
			GeekLog.Log<DallenexClientAPI>("SendRequest<" + typeof(T) + "," + typeof(U) + "> - API: " + apiLocation);
			
			// If the HTTP request itself fails, this generic error is what the callback receives,
			// because that branch sets no other error.
			APIError error = new APIError(-1, "API FAIL");
			U result = new U();
			float requestTime = 0f;
			
			if (!isOnline)
			{
				// Offline requests fail with code -100 without using the network, and onComplete
				// still runs with a default-constructed result.
				error = new APIError(-100, "No network connection");
			}
			else
			{
				
				WWWForm form = new WWWForm();
				AuthWWWFrom authForm = new AuthWWWFrom(form);
				
				Dictionary<string, string> requestParams = request.GetParams();
				foreach (KeyValuePair<string,string> entry in requestParams)
				{
					authForm.Add(entry.Key, entry.Value);
				}

				// Every request carries the guid, the stored session key, project, edition, the
				// client API version, the current requestID, and the request name as cmd.
				authForm.Add("guid", details.guid);
				authForm.Add("session", details.sessionKey);
				authForm.Add("project", projectID.ToString());
				authForm.Add("edition", editionID.ToString());
				authForm.Add("v", clientApiVersion.ToString());

				authForm.Add("requestID", requestID.ToString());
				authForm.Add("cmd", request.GetName());

                authForm.AddAuthKey(projectKey);
				
				WWW www = new WWW(apiLocation, form);
				
				yield return www;

				// An empty error string counts as success, the same as null.
				bool success = www.error == null || www.error.Length == 0;
					
				if (success)
				{
					GeekLog.Log<DallenexClientAPI>("---www.text received, length:" + www.text.Length);
					
					JSONWrapper json = new JSONWrapper(www.text);

					// time is read before the validity check and goes into RequestState even on
					// error.
					json.Get("time", ref requestTime);

					success = json.IsValid();
					
					if (success)
					{
						// Validation comes first, but PreprocessResult runs even when the reply
						// holds an error, so session and user data in an error reply are still
						// applied.
						error = ValidateJSON(json);
						
						PreprocessResult(json);

						// The result is parsed only when there is no error; otherwise the callback
						// gets the default-constructed U.
						if (error == null)
						{
							result.ParseJSON(json);
						}
						else
						{
							success = false;
						}
						
					}
					else
					{
						error = new APIError(-1, "JSON Decode error");
					}
				}
			}
			
			
			// state.result is SUCCESS only when error is null, which happens only when
			// ValidateJSON passed.
			RequestState state = new RequestState(error, requestTime);
			
			if(state.result == RequestState.Result.ERROR)
				GeekLog.LogWarning<DallenexClientAPI>("ZenroRaError( " + state.error.code + " ) - " + state.error.description);
			
			if(onComplete != null)
			    onComplete(request, result, state);
		}
		
		private void OnStateChange(LoginChangeState state)
		{
			requestID++;
			
			if(state == LoginChangeState.LOGGED_OUT)
				FacebookWrapper.Logout();
			
			if(OnUserLoginStateChange != null)
				OnUserLoginStateChange(state, userManager.localUser);
		}
		
		/// <summary>
		/// Takes a snapshot of login state, user id and exp, then applies the reply's session
		/// block. Afterwards, a drop to logged-out raises LOGGED_OUT, and a new login or a change
		/// to a different user id raises LOGGED_IN.
		/// </summary>
		private void PreprocessResult(JSONWrapper result)
		{
			// Falls back to the client version when the reply has no apiVersion.
			serverApiVersion = result.GetString("apiVersion", clientApiVersion);
			
			JSONWrapper session = null;
			
			bool wasLoggedIn = isLoggedIn;
			int wasLoggedInID = userManager.localUser.id;

			int wasExp = userManager.localUser.progress.exp;
			
			if (result.Get("session", ref session))
			{
				// Seeded with the current key, which is written back when the block supplies no
				// other sessionKey.
				string tmpKey = details.sessionKey;
				session.Get("sessionKey", ref tmpKey);
				details.sessionKey = tmpKey;
					
				JSONWrapper user = new JSONWrapper();

				if(session.Get("user", ref user))
				{
					userManager.localUser.PopulateFromJSON(user);
					details.lastKnownUsername = userManager.localUser.username;
					
					// OnProgressGain fires only when the refreshed user's exp is higher than
					// before this reply.
					if(userManager.localUser.progress.exp > wasExp && OnProgressGain != null)
						OnProgressGain();
				}
			}
			
			
			if(wasLoggedIn && !isLoggedIn)
			{
				OnStateChange(LoginChangeState.LOGGED_OUT);
			}
			else if(!wasLoggedIn && isLoggedIn)
			{
				OnStateChange(LoginChangeState.LOGGED_IN);
			}
			else if(wasLoggedInID != userManager.localUser.id)
			{
				OnStateChange(LoginChangeState.LOGGED_IN);
			}
		}
		
		/// <summary>
		/// Returns the server's error object if the reply has one. Returns a mismatch error when
		/// the echoed requestID differs from the current one, where a missing requestID reads as
		/// -1. Returns null when the reply is accepted.
		/// </summary>
		private APIError ValidateJSON(JSONWrapper json)
		{
			APIError error = new APIError();
			
			if(json.Get<APIError>("error", ref error))
				return error;
			
			if(json.GetInt("requestID", -1) != requestID)
				return new APIError(-1, "Request did not match session");
			
			return null;
		}
	}


	
}
