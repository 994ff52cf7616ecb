/*
 * A mouse pointer identified by a button id, whose position is read live from the current mouse
 * position.
 */
using UnityEngine;

public class MouseInput : BaseInput {
	private int id;
	public MouseInput(int id, CameraInputHandler camera) : base(new Vector2(Input.mousePosition.x, Input.mousePosition.y), camera) {
		this.id = id;
	}

	public override int getId() {
		return id;
	}

	public override Vector2 GetPosition() {
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}
}
