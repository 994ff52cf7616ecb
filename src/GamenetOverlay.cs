using UnityEngine;
using ZenroRa;

/// <summary>
/// The account overlay: a menu of view buttons over one view at a time, a loader and an alert.
/// Made once by Init and kept across scenes; hidden until Open, hidden again by its close button.
/// A view is made from its prefab when shown and destroyed when another takes its place.
/// </summary>
public class GamenetOverlay : MonoBehaviour
{
	public delegate void OnVisibilityChanged(bool isOpen);
	public static event OnVisibilityChanged onVisibilityChanged;
	
	private static GamenetOverlay _instance;
	public static GamenetOverlay instance { get { return _instance; } }
	
	public DallenexExtension extension;
	/// <summary>
	/// The view class shown by default while logged in; logged out, the first button's view.
	/// </summary>
	public string defaultPanel = string.Empty;
	
	public GamenetMenu menu;
	public InputElement closeButton;
	public tk2dTextMesh loader;
	public tk2dTextMesh alert;
	public InputElement alertButton;
	
	private BaseGamenetView currentView;
	
	public static void Init(DallenexExtension extension)
	{
		_instance = ((GameObject)Instantiate(Resources.Load("GamenetOverlay"))).GetComponent<GamenetOverlay>();
		_instance.extension = extension;
		DontDestroyOnLoad(_instance.gameObject);
		_instance.gameObject.SetActiveRecursively(false);
	}
	
	public static void AddButton<TView>(GeekSpriteReference icon, GamenetMenu.ButtonType type) where TView : BaseGamenetView
	{
		instance.menu.AddButton(typeof(TView).Name, icon, type);
	}
	
	public static void Open()
	{
		instance.gameObject.SetActiveRecursively(true);
		instance.alert.gameObject.SetActiveRecursively(false);
		instance.HideLoader();
		instance.ShowDefaultView();
		
		if (onVisibilityChanged != null)
			onVisibilityChanged(true);
	}
	
	public static void ShowAlert(string message)
	{
		instance.alert.text = message;
		instance.alert.Commit();
		instance.alert.gameObject.SetActiveRecursively(true);
	}
	
	void Awake()
	{
		DallenexClientAPI.OnUserLoginStateChange += HandleLoginStateChange;
	}
	
	void OnDestroy()
	{
		DallenexClientAPI.OnUserLoginStateChange -= HandleLoginStateChange;
	}
	
	void OnEnable()
	{
		closeButton.inputAction += HandleCloseButton;
		alertButton.inputAction += HandleAlertButton;
	}
	
	void OnDisable()
	{
		closeButton.inputAction -= HandleCloseButton;
		alertButton.inputAction -= HandleAlertButton;
	}
	
	void HandleLoginStateChange(DallenexClientAPI.LoginChangeState state, User user)
	{
		extension.OnLoginStateChanged(state);
		
		// An open overlay moves to the view that suits the new state.
		if (gameObject.active)
			ShowDefaultView();
	}
	
	void HandleCloseButton(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.UP)
			return;
		
		HideView();
		gameObject.SetActiveRecursively(false);
		
		if (onVisibilityChanged != null)
			onVisibilityChanged(false);
	}
	
	void HandleAlertButton(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
			alert.gameObject.SetActiveRecursively(false);
	}
	
	public void ShowView<TView>() where TView : BaseGamenetView
	{
		ShowView(typeof(TView).Name);
	}
	
	public void ShowDefaultView()
	{
		bool loggedIn = DallenexClientAPI.instance.isLoggedIn;
		menu.Refresh(loggedIn);
		ShowView(loggedIn && defaultPanel != string.Empty ? defaultPanel : menu.GetFirstView());
	}
	
	public void ShowView(string view)
	{
		HideView();
		GameObject viewObject = (GameObject)Instantiate(Resources.Load(view));
		viewObject.transform.parent = transform;
		currentView = viewObject.GetComponent<BaseGamenetView>();
		currentView.Opened();
	}
	
	private void HideView()
	{
		if (currentView == null)
			return;
		
		currentView.Closed();
		currentView.gameObject.SetActiveRecursively(false);
		Destroy(currentView.gameObject);
		currentView = null;
	}
	
	public void ShowLoader(string text)
	{
		loader.text = text;
		loader.Commit();
		loader.gameObject.SetActiveRecursively(true);
	}
	
	public void HideLoader()
	{
		loader.gameObject.SetActiveRecursively(false);
	}
}
