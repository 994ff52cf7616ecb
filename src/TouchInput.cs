/*
 * Adapts a Unity Touch to BaseInput, reporting its finger id and position. Touch is a struct, so
 * SetTouch must supply updated copies.
 */
using UnityEngine;

public class TouchInput : BaseInput {
		
	private Touch touch;

	public TouchInput(Touch touch, CameraInputHandler camera)
		: base(touch.position, camera)
	{
		this.touch = touch;
	}

	public void SetTouch(Touch newTouch)
	{
		touch = newTouch;
	}
	
	public override int getId() {
		return touch.fingerId;
	}

	public override Vector2 GetPosition() {
		return touch.position;
	}
}
