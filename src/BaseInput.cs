/*
 * Tracks one pointer's start, last and current screen positions plus its held time; the owning
 * handler calls Update once per frame, and the movement queries compare the live GetPosition value
 * with those snapshots.
 */
using UnityEngine;

public abstract class BaseInput : IInput {
	private Vector2 lastPosition;
	private Vector2 firstPosition;
	private Vector2 smoothMovement;
	private float duration;
	private CameraInputHandler camera;

	public abstract Vector2 GetPosition();
	public abstract int getId();
	public BaseInput(Vector2 position, CameraInputHandler camera) {
		lastPosition = firstPosition = position;
		this.camera = camera;
	}

	public Vector2 LastPosition() {
		return lastPosition;
	}

	public Vector2 DeltaMovement() {
		return LastPosition() - GetPosition();
	}

	public void Update() {
		duration += Time.deltaTime;
		// Runs before lastPosition is overwritten, so it holds this frame's step; with a steady
		// step d the decayed sum settles at 19d, making SmoothDeltaMovement about 0.95d.
		smoothMovement += DeltaMovement ();
		smoothMovement *=.95f; 
		lastPosition = GetPosition();
	}

	public float GetDuration() {
		return duration;
	}

	public Vector2 GlobalMovement() {
		return firstPosition - GetPosition();
	}
	public  Vector2 SmoothDeltaMovement() {
		return smoothMovement * 0.05f;
	}

	public bool IsConsideredClick(){
		return SmoothDeltaMovement().magnitude  < 5f && GlobalMovement().magnitude < 20f;
	}

	public CameraInputHandler GetInputCamera() {
		return camera;
	}
}
