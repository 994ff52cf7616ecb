/*
 * One queued step for WindowManager2: close a window, or load a scene.
 */
using UnityEngine;

public class WindowAction {
	public WindowActionType type;
	public string scene;
	public Window2 window;
	public Window2Params parameters;
	public bool isAddToHistory = true;
}
