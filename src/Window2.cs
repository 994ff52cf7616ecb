/*
 * Base class for a window that is loaded as its own scene and driven by WindowManager2. Awake
 * registers the window with the manager loading it and moves its UI-layer children to layer 0;
 * Open puts them back on the UI layer. Subclasses override ProcessOpen and ProcessClose to animate
 * and must call OnOpenComplete and OnCloseComplete when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Window2 : MonoBehaviour {
	
	[HideInInspector] public WindowState state;
	protected WindowManager2 parentManager;
	
	[HideInInspector] public bool hasStarted;

	private List<GameObject> objs;

	protected virtual void Awake() {
		// LoadWindow sets currentManager before loading the scene and then waits until SetWindow
		// has run here.
		if (WindowManager2.currentManager != null) {
			parentManager = WindowManager2.currentManager;
			parentManager.SetWindow(this);
		}
		
		objs = new List<GameObject>();
		GetGameObjectsInChildren(ref objs, this.gameObject);
		
		for (int i = 0; i < objs.Count; i++) {
			objs[i].layer = 0;
		}
	}
	
	protected virtual void Start() {
		hasStarted = true;
	}

	protected virtual void Enable() {
	}
	
	protected virtual void Disable() {
	}
	
	private void OnDestroy () 
	{
		Disable();
	}
	
	/// <summary>
	/// Recursion descends only through children on the UI layer, so objects beneath a child on
	/// another layer are not collected.
	/// </summary>
	private void GetGameObjectsInChildren(ref List<GameObject> objs, GameObject obj) {
		foreach (Transform trans in obj.transform) {
			if (trans.gameObject.layer == LayerMask.NameToLayer("UI")) {
				objs.Add(trans.gameObject);
				GetGameObjectsInChildren(ref objs, trans.gameObject);
			}
		}
	}

	public IEnumerator Open(Window2Params parameters) {
		for (int i = 0; i < objs.Count; i++) {
			objs[i].layer = LayerMask.NameToLayer("UI");
		}
		state = WindowState.OPENING;
		yield return StartCoroutine(ProcessOpen(parameters));
	}
	
	protected virtual IEnumerator ProcessOpen(Window2Params parameters) {
		OnOpenComplete();
		yield break;
	}
	
	public virtual void OnOpenComplete() {
		state = WindowState.OPEN;
		Enable();
	} 
	
	protected void CloseSelf() {
		parentManager.CloseWindow(this);
	}
	
	public IEnumerator Close() 
	{
		state = WindowState.CLOSING;
		Disable();
		yield return StartCoroutine (ProcessClose());
	}
	
	protected virtual IEnumerator ProcessClose() 
	{
		OnCloseComplete();
		yield break;
	}
	
	public void OnCloseComplete() 
	{
		state = WindowState.CLOSED;
		if (gameObject != null) {
			GameObject.Destroy(gameObject);
		}
	}
}
