/*
 * Receives pointer notifications from a camera input handler and re-broadcasts each as an
 * InputAction through the inputAction event, passing itself and the pointer so one listener can
 * serve several elements. Notifications arriving while the component is disabled are dropped, and
 * destroying it clears all listeners.
 */
using UnityEngine;

public class InputElement : MonoBehaviour {
	public enum InputAction {UP, DOWN, MOVE, OUT, CANCELLED};
	public delegate void OnInputAction(InputElement element, InputAction action, IInput input);


	/// <summary>
	/// When true the handler stops tracking a pointer that moves off this element and sends OUT;
	/// when false the element keeps getting MOVE until release.
	/// </summary>
	public bool removeOnOut = true;
	public event OnInputAction inputAction;
	private bool isAlive = true;

	private void OnEnable() {
		isAlive = true;
	}

	private void OnDisable() {
		isAlive = false;
	}

	protected virtual void OnDestroy(){
		inputAction = null;
	}

	public virtual void OnNewInput(IInput input) {
		SendAction(InputAction.DOWN, input);
	}

	public virtual void OnCancelInput(IInput input) {
		SendAction(InputAction.CANCELLED, input);
	}

	public virtual void OnInputUp(IInput input) {
		SendAction(InputAction.UP, input);
	}

	public virtual void OnInputMoveOut(IInput input) {
		SendAction(InputAction.OUT, input);
	}

	public virtual void OnInputMove(IInput input) {
		SendAction(InputAction.MOVE, input);
	}

	private void SendAction(InputAction action, IInput input) {
		if (!isAlive) {return;}
		if (inputAction != null) {
			inputAction(this, action, input);
		} 
	}
	
	[ContextMenu("Match Box Collider")]
	private void MatchBoxCollider() {
		
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		if (box == null) {
			return;
		}
		
		float minX = float.MaxValue;
		float minY = float.MaxValue;
		float maxX = float.MinValue;
		float maxY = float.MinValue;
	
		MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter filter in filters) {
			QuadData quadData = new QuadData(filter.sharedMesh);
			minX  = minX > filter.transform.position.x + quadData.bottomLeft.pos.x ?  filter.transform.position.x + quadData.bottomLeft.pos.x : minX;
			minY  = minY > filter.transform.position.y + quadData.bottomLeft.pos.y ?  filter.transform.position.y + quadData.bottomLeft.pos.y : minY;
			maxX  = maxX < filter.transform.position.x + quadData.bottomRight.pos.x ?  filter.transform.position.x + quadData.bottomRight.pos.x : maxX;
			maxY  = maxY < filter.transform.position.y + quadData.topLeft.pos.y ?  filter.transform.position.y + quadData.topLeft.pos.y : maxY;
		}
		box.size = new Vector3(maxX - minX,maxY - minY, 0.1f);
		box.center = Vector3.zero;
		
	}
}	
