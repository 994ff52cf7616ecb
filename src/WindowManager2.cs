/*
 * Runs named stacks of windows, each window a scene loaded additively. Requests become
 * WindowAction entries on actionQueue, and the ProcessActions coroutine plays them in order,
 * closing windows or loading scenes, while state tracks whether the manager is busy. Requests made
 * while busy are dropped (OpenWindow, OpenPrevious), added to the running queue
 * (OpenWindowOverlay, CloseWindow) or parked on onEmptyQueue until a close (QueueWindow). Each
 * opened action is pushed on history so OpenPrevious can step back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowManager2 : MonoBehaviour {
	/// <summary>
	/// One manager per name, created on first request; OnDestroy removes the entry so a later
	/// request builds a new one.
	/// </summary>
	private static Dictionary<string, WindowManager2> managers = new Dictionary<string, WindowManager2>();
	public static WindowManager2 currentManager;
	
	public Window2 currentWindow;

	private string managerName = string.Empty;
	private WindowManagerState state = WindowManagerState.EMPTY;
	/// <summary>
	/// Actions waiting for a window to close; each completed CLOSE moves one of them onto
	/// actionQueue.
	/// </summary>
	private Queue<WindowAction> onEmptyQueue = new Queue<WindowAction>();
	private Queue<WindowAction> actionQueue = new Queue<WindowAction>();
	public Stack<WindowAction> history = new Stack<WindowAction>();
	
	private List<Window2> currentWindows = new List<Window2>();

	public static WindowManager2 GetInstance() {
		return GetInstance("Default");
	}

	public static WindowManager2 GetInstance(string managerName) {
		return GetInstance(managerName, 1.0f);
	}

	public static WindowManager2 GetInstance(string managerName, float overrideZ) {
		if (!managers.ContainsKey(managerName)) {
			GameObject obj = new GameObject("WindowManager2_" + managerName);
			Vector3 pos = obj.transform.localPosition;
			// With the default overrideZ of 1 each new manager sits two units lower in z than the
			// last: the third one created, with two already present, gets z = -4. A zero or
			// negative overrideZ is used directly.
			if (overrideZ > 0) {
				pos.z = -managers.Count * 2.0f;
			} else {
				pos.z = overrideZ;
			}
			obj.transform.localPosition = pos;
			WindowManager2 manager = obj.AddComponent<WindowManager2>();
			manager.managerName = managerName;
			managers.Add(managerName, manager);
		} 
		return managers[managerName];
	}

	public void OnDestroy() {
		managers.Remove(managerName);
	}

	public void SetWindow(Window2 window) {
		currentWindow = window;
	}

	public void QueueWindow(string scene) {
		QueueWindow(scene, null);
	}

	public void QueueWindow(string scene, Window2Params parameters) {
		WindowAction action = new WindowAction {
			scene = scene,
			parameters = parameters
		};
		bool isOpenNow = true;
		if (state != WindowManagerState.EMPTY && state != WindowManagerState.IDLE) {
			isOpenNow = false;
		} else if (currentWindow != null && currentWindow.name == scene) {
			isOpenNow = false;
		}
			
		if (isOpenNow) {
			actionQueue.Enqueue(action);
			StartProcessActions();
		} else {
			onEmptyQueue.Enqueue(action);
		}
	}
	
	public void OpenWindow(string scene) {
		OpenWindow(scene, null);
	}
	public void OpenWindow(string scene, Window2Params parameters) {
		if (state == WindowManagerState.EMPTY || state == WindowManagerState.IDLE) {
			bool deferToCurrentWindow = false;
			// Requesting the current window again does nothing; otherwise the current window is
			// closed before the new scene loads.
			if (currentWindow != null && currentWindow.name == scene) {
				deferToCurrentWindow = true;
			}
			if (!deferToCurrentWindow) {
				if (currentWindow != null) {
					WindowAction closeAction = new WindowAction {
						type = WindowActionType.CLOSE,
						window = currentWindow,
					};
					actionQueue.Enqueue(closeAction);
				}
				WindowAction action = new WindowAction {
					scene = scene,
					parameters = parameters,
				};
				actionQueue.Enqueue(action);
				StartProcessActions();
			}
		}
	}
	
	public void OpenWindowOverlay(string scene) {
		OpenWindowOverlay(scene, null);
	}
	public void OpenWindowOverlay(string scene, Window2Params parameters) {
		Debug.Log("WM2.OpenWindowOverlay(:"+scene+") - state:"+state);
			WindowAction action = new WindowAction {
				scene = scene,
				parameters = parameters,
			};
			actionQueue.Enqueue(action);
			// When busy, the action joins the queue that the running ProcessActions loop is still
			// draining.
			if (state == WindowManagerState.EMPTY || state == WindowManagerState.IDLE) {
				StartProcessActions();
			}
	}
	
	public bool OpenPrevious() {
		return OpenPrevious(null);
	}
	public bool OpenPrevious(Window2Params newParams) {
		if (state == WindowManagerState.EMPTY || state == WindowManagerState.IDLE) {
			if (currentWindow != null) {
				// Closing without auto-start lets the reopen action join the same queue, so both
				// run in one ProcessActions pass.
				CloseWindow(currentWindow, false);
				history.Pop(); // pop the closed window off history
				if (history.Count > 0) {
					WindowAction prev = history.Pop(); // pop the previous window off stack
					if (newParams != null) {
						prev.parameters = newParams;
					}
					// The popped entry is pushed back on history when processed, keeping the
					// stack's top equal to the shown window.
					prev.isAddToHistory = true;
					actionQueue.Enqueue(prev);
					StartProcessActions();
					return true;
				} else {
					// With no earlier entry it falls back to MainMenu and reports false.
					WindowAction prev = new WindowAction {
						scene = "MainMenu",
					};
					actionQueue.Enqueue(prev);
					StartProcessActions();
				}
			}
		}
		return false;
	}

	private void StartProcessActions() {
		SetState(WindowManagerState.PREPPING);
		StartCoroutine(ProcessActions());
	}
	
	private IEnumerator ProcessActions() {
		while (actionQueue.Count > 0) {
			WindowAction currentAction = actionQueue.Dequeue();
			switch (currentAction.type) {
				case WindowActionType.CLOSE:
					currentWindows.Remove(currentAction.window);
					SetState(WindowManagerState.CLOSING);
					yield return StartCoroutine (currentAction.window.Close());
					// The window beneath, the last one still in currentWindows, becomes current.
					currentWindow = currentWindows.Count > 0 ? currentWindows[currentWindows.Count - 1] : null;
					SetState(currentWindow == null ? WindowManagerState.EMPTY : WindowManagerState.IDLE);
					if (onEmptyQueue.Count > 0) {
						actionQueue.Enqueue(onEmptyQueue.Dequeue());
					}
				break;
				case WindowActionType.OPEN:
					// Pushed before loading, so history's top is the window being shown.
					if (currentAction.isAddToHistory) {
						history.Push(currentAction);
					}
					yield return StartCoroutine (LoadWindow(currentAction));
				break;
			}
		}
	}
	
	private IEnumerator LoadWindow(WindowAction action) {
		SetState (WindowManagerState.LOADING);
		currentManager = this;
		// Cleared so the wait below ends only when the new scene's Window2.Awake calls SetWindow.
		currentWindow = null;
		AsyncOperation async = Application.LoadLevelAdditiveAsync(action.scene);
		yield return async;
		while (currentWindow == null) {
			yield return null;
		}
		currentWindows.Add(currentWindow);
		SetState (WindowManagerState.OPENING);
		currentWindow.transform.parent = transform;
		Vector3 pos = currentWindow.transform.localPosition;
		// Each stacked window sits two units lower in z than the one below: the first at -1, the
		// second at -3.
		pos.z = -1 - (currentWindows.Count-1) * 2;
		currentWindow.transform.localPosition = pos;
		yield return StartCoroutine(currentWindow.Open(action.parameters));
		// Also waits for the window's Start, since Open may finish before Start has run.
		while(!currentWindow.hasStarted) {
			yield return null;	
		}
		SetState (WindowManagerState.IDLE);
	}
	
	public void CloseWindow() {
		if (currentWindow != null) {
			CloseWindow(currentWindow);
		}
	}
	public void CloseWindow(Window2 window) {
		CloseWindow(window, true);
	}
	private void CloseWindow(Window2 window, bool isAutoStart) {
		WindowAction action = new WindowAction { 
			type = WindowActionType.CLOSE,
			window = window,
		};
		actionQueue.Enqueue(action);
		// Queued but not started while busy, since the running loop picks it up.
		if (isAutoStart && (state == WindowManagerState.EMPTY || state == WindowManagerState.IDLE)) {
			StartProcessActions();
		}
	}
	
	private void SetState (WindowManagerState state) {
		this.state = state;
	}
	
	public WindowManagerState GetState() {
		return state;
	}
	
	
	public void GoToGemsMenu() {
		OpenWindow("GetGemsMenu");
	}
	
	public void GoToEnergyMenu() {
		OpenWindow("GetEnergyMenu");
	}
	
	public void GoToMainMenu() {
		// The lite build has its own main menu scene.
		if (Jungle.GetInstance().isLite) {
			OpenWindow("MainLiteMenu");
		} else {
			OpenWindow("MainMenu");
		}
	}
		
}
