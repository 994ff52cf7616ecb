/*
 * Tracks the open windows and loads new ones as additive levels. The first manager to wake becomes
 * defaultManager. LoadWindow counts pending loads for isLoading and starts a coroutine that loads
 * the level, then waits for a window of type T to register before invoking the callback.
 * openWindow closes existing windows of the same type, adds the new one, notifies every window and
 * finally calls onOpen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : StaticScript
{
	public delegate void onWindowLoadComplete <T>(T newWindow) where T : Window;

	public static WindowManager defaultManager = null;

	int loadingCount = 0;

	public List<Window> windows = new List<Window>();

	public bool isLoading {
		get {
			return loadingCount > 0;
		}
	}

	protected override void Awake ()
	{
		base.Awake();
		GeekLog.Log<WindowManager>("Awake()");
		if(defaultManager == null)
		{
			defaultManager = this;
		}
	}

	public void Update ()
	{
	
	}

	public T getWindowOfType <T>() where T : Window  {
		foreach (Window window in windows) {
			// Only the exact runtime type matches, so a subclass of T is not returned.
			if(window.GetType().Equals(typeof(T))) {
				return window as T;
			}
		}
		return null;
	}

	public void openWindow(Window newWindow)
	{
		GeekLog.Log<WindowManager>("openWindow( "+newWindow+" )");
		if (!hasWindow(newWindow)) {
			if (newWindow.windowType != Window.Type.none) {
				// safeCloseWindow closes at most one window per call, since closeWindow changes
				// the list mid-loop. So it is repeated until no window of this type remains.
				// Windows of Type.none skip this step and can coexist.
				while(safeCloseWindow(newWindow)){
				}
			}
			windows.Add(newWindow);
			foreach (Window window in windows) {
				window.onWindowLoaded(newWindow);
			}
			newWindow.onOpen();
		}
	}

	public void LoadWindow <T>(string window, onWindowLoadComplete <T> onloaded) where T : Window {
		loadingCount++;
		StartCoroutine(LoadWindowAsync(window, onloaded) );
	}

	IEnumerator LoadWindowAsync <T>(string window, onWindowLoadComplete <T> onloaded) where T : Window {

		GeekLog.Log<WindowManager>("Loading window " + window + " started");
		yield return new WaitForEndOfFrame();

		AsyncOperation async = Application.LoadLevelAdditiveAsync(window);
		yield return async; 

		GeekLog.Log<WindowManager>("Loading window " + window + " complete");
		loadingCount--;

		if(onloaded != null)
		{
			T loadedWindow = getWindowOfType<T>();
			// The loaded window registers itself from its own Start, which may run after the level
			// load finishes. So this polls every 0.02 s until a window of exact type T appears.
			while(loadedWindow == null)
			{
				loadedWindow = getWindowOfType<T>();
				yield return new WaitForSeconds(0.02f);
			}
			onloaded(loadedWindow);
		}

	}

	bool safeCloseWindow(Window newWindow)
	{
		foreach(Window window in windows)
		{
			if(window.windowType == newWindow.windowType)
			{
				closeWindow(window);
				return true;
			}
		}
		return false;
	}

	public void closeWindow(Window targetWindow)
	{
		GeekLog.Log<WindowManager>("Closing window " + targetWindow);
		windows.Remove(targetWindow);
		targetWindow.OnClose();
	}

	bool hasWindow(Window newWindow)
	{
		foreach (Window window in windows) {
			if(window == newWindow) {
				return true;
			}
		}
		return false;
	}
}
