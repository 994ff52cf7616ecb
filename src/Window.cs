/*
 * Base for screens that register with a WindowManager. Start opens the window through myManager,
 * which creates a default manager when none exists. Close asks the manager to remove the window,
 * and the manager then calls OnClose, which destroys the GameObject and can also unload unused
 * assets.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
	public enum Type {
		normal,
		game,
		ui,
		message,
		none
	}

	public bool forceAssetUnloadOnClose = false;
	public Type windowType = Type.none;

	public WindowManager myManager {
		get {
			if(WindowManager.defaultManager == null)
			{
				WindowManager.defaultManager = new GameObject("DefaultWindowManager").AddComponent<WindowManager>();
			}
			return WindowManager.defaultManager;
		}
	}

	protected virtual void Start()
	{
		Open();
	}


	protected void LoadWindow <T>(string window, WindowManager.onWindowLoadComplete<T> onloaded) where T : Window {
		myManager.LoadWindow<T>(window, onloaded);
	}
	
	public virtual void onWindowLoaded(Window window) {
		GeekLog.Log<Window>("onWindowLoaded( "+window+" )");
	}
	
	void Open ()
	{
		myManager.openWindow(this);
	}
	
	public void Close ()
	{
		myManager.closeWindow(this);
	}
	
	public virtual void OnClose ()
	{
		// Unity's overloaded null check skips the destroy when the GameObject is already gone.
		// Asset unloading runs only after a destroy.
		if(gameObject != null)
		{
			Destroy(gameObject);
			if(forceAssetUnloadOnClose)
				Resources.UnloadUnusedAssets();
		}
	}

	public virtual void onOpen ()
	{
	}

}
