/*
 * Contract for a pointer input source exposing positions, movement deltas, a click test, duration,
 * an id and its camera.
 */
using UnityEngine;

public interface IInput
{
	Vector2 LastPosition();
	Vector2 GetPosition();
	Vector2 DeltaMovement();
	Vector2 SmoothDeltaMovement();
	Vector2 GlobalMovement();
	bool IsConsideredClick();
	void Update();
	int getId();
	float GetDuration();
	CameraInputHandler GetInputCamera();
}
