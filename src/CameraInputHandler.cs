/*
 * Turns raw touch and mouse state into pointer objects and routes them to InputElement components
 * found by raycasting from this camera. Each active pointer maps to the elements it pressed: down
 * adds and notifies hit elements, move notifies tracked elements and drops those with removeOnOut
 * once the ray leaves them, and up notifies every tracked element before forgetting the pointer.
 * The handler is itself an InputElement, so after its elements it raises its own event for each
 * down, move and up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
/// <summary>
/// Used to handle input globally (all input) and translate into the game's units.
/// </summary>
public class CameraInputHandler : InputElement {
	public bool singleTouchMode;
	public Collider mask;

	public string layerMask = "GUI";
	public bool rayCastAll = true;

	/// <summary>
	/// Maps each pointer to the elements that received its DOWN; an entry lives from InputDown
	/// until InputUp or ClearInputs.
	/// </summary>
	private Dictionary<IInput, LinkedList<InputElement>> inputList = new Dictionary<IInput, LinkedList<InputElement>>();

	/// <summary>
	/// The number of world units there are in one pixels. (In the vertical direction since a non-stretching design is used)
	/// </summary>
	/// <value>The pixel to world units.</value>
	public float pixelToWorldUnits {
		get {
			// Orthographic size is half the view height, so size 5 over 1000 pixels gives 0.01
			// units per pixel.
			return camera.orthographicSize * 2 / camera.pixelHeight;
		}
	}

	protected virtual void Awake() {
	}

	protected virtual void Start() {
	}

	protected override void OnDestroy() {
		base.OnDestroy();

	}

	public void ClearInputs() {
		foreach (var id in inputList.Keys) {
			 var elements = inputList[id];
			foreach (var el in elements) {
				el.OnCancelInput(id);
			}
		}
		// Every tracked element gets CANCELLED before the map is emptied, so none is left waiting
		// for an UP.
		inputList.Clear();
	}
	public virtual void HandleTouches() {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			
			
			if (touch.phase == TouchPhase.Began) {
				IInput input = new TouchInput(touch, this);
				InputDown(input);
			} else if (touch.phase == TouchPhase.Moved) {
				TouchInput input = GetInputById(touch.fingerId) as TouchInput;
				if (input != null) {
					input.SetTouch(touch);
					InputMove(input);
				}
			} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) {
				
				TouchInput input = GetInputById(touch.fingerId) as TouchInput;
				if (input != null) {
					input.SetTouch(touch);
					InputUp(input);
				}
			}
			
			// Runs after the phase handling, so an ended touch was already removed and is not
			// updated; stationary touches still update.
			TouchInput ti = GetInputById(touch.fingerId) as TouchInput;
			if (ti != null) {
				ti.Update();
			}
		}


	}

	public virtual void HandleMouse() {
		if (Input.GetMouseButtonDown(0)) {
			IInput input = new MouseInput(0, this);
			InputDown(input);
		} else if (Input.GetMouseButtonUp(0)) {
			IInput input = GetInputById(0);
			if (input != null) {
				InputUp(input);
			}
		} else {
			{
				// Any frame without press or release counts as a move for a tracked pointer, even
				// if the mouse stayed still.
				IInput input = GetInputById(0);
				if (input != null) {
					InputMove(input);
				}
			}
		}
		IInput mi = GetInputById(0);
		if (mi != null) {
			mi.Update();
		}
	}

	private void CastRay(IInput input, ref LinkedList<InputElement> hitElements) {
		CastRay(input, ref hitElements, rayCastAll);
	}

	private void CastRay(IInput input, ref LinkedList<InputElement> hitElements, bool all) {
		Ray ray = camera.ScreenPointToRay(input.GetPosition());

		// A set mask collider gates all hits: if the ray misses it, nothing is reported.
		if (mask != null) {
			RaycastHit maskHit = new RaycastHit();
			if (!mask.Raycast(ray, out maskHit, float.MaxValue)) {
				return;
			}
		}

		if (all) {
			RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, (1 << LayerMask.NameToLayer(layerMask)));
			foreach (var hit in hits) {
				InputElement element = hit.collider.GetComponent<InputElement>();
				if (element != null) {
					hitElements.AddLast(element);
				} 
			}
		} else {
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer(layerMask)))) {
				InputElement element = hit.collider.GetComponent<InputElement>();
				if (element != null) {
					hitElements.AddLast(element);
				}
			}
		}
	}

	private void InputDown(IInput input) {
		if (!enabled) {return;}
		// In single-touch mode a further pointer is ignored entirely while one is tracked.
		if (singleTouchMode && inputList.Count >= 1) {
			return;
		}
		var lastList = inputList.ContainsKey(input) ? inputList[input] : new LinkedList<InputElement>();
		var hitElements = new LinkedList<InputElement>();

		CastRay(input, ref hitElements);

		foreach (var element in hitElements) {
			if (!lastList.Contains(element)) {
				lastList.AddLast(element);
				element.OnNewInput(input);
			}

		}
		OnNewInput(input);
		// Stored even with no hits, so later moves and the release still reach this handler's own
		// event.
		if (!inputList.ContainsKey(input)) {
			inputList.Add(input, lastList);
		}
	}

	private void InputUp(IInput input) {
		// Callers pass only pointers found through GetInputById, so the key is present.
		var elements = inputList[input];
		foreach (var element in elements) {
			element.OnInputUp(input);
		}
		inputList.Remove(input);
		OnInputUp(input);

	}

	private void InputMove(IInput input) {
		LinkedList<InputElement> lastList = inputList[input];
		LinkedList<InputElement> hitElements = new LinkedList<InputElement>();
		// Always casts to every hit here; elements entered after the press are not tracked and get
		// no MOVE.
		CastRay(input, ref hitElements, true);

		foreach (var element in hitElements) {
			if (lastList.Contains(element)) {
				element.OnInputMove(input);
			}
		}
		OnInputMove(input);

		LinkedListNode<InputElement> next;
		for (LinkedListNode<InputElement> cur = lastList.First; cur != null; cur = next) {
			// The next node is saved first because removing the current one unlinks it.
			next = cur.Next;
			// Elements with removeOnOut receive OUT and stop tracking once the pointer leaves; the
			// others keep receiving moves (those still hit had theirs above).
			if (!hitElements.Contains(cur.Value) && cur.Value.removeOnOut) {
				cur.Value.OnInputMoveOut(input);
				lastList.Remove(cur.Value);
			} else if (!hitElements.Contains(cur.Value)) {
				cur.Value.OnInputMove(input);
			}
		}

	}

	public virtual IInput GetInputById(int id) {
		foreach (var input in inputList.Keys) {
			if (input.getId() == id) {
				return input;
			}
		}
				
		return null;
	}

	protected virtual void Update() {
		HandleTouches();
	}

}
