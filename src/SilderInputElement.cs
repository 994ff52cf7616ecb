/*
 * Drives a horizontal slider. Dragging the handle moves it along x within halfLength of this
 * object's centre, and each move reports the handle's fraction along the track, 0 at the left end
 * and 1 at the right, to onUpdate and to the optional bar.
 */
using UnityEngine;

public class SilderInputElement : MonoBehaviour 
{
	public float length;

	public float halfLength
	{
		get { return length * 0.5f; }
	}

	public InputElement handle;
	private Vector3 worldAnchor;
	
	public ProgressSizing bar;
	
	public event System.Action<float> onUpdate;
	
	void OnEnable()
	{
		handle.inputAction += HandleInputInputAction;
	}

	void Start()
	{
		handle.removeOnOut = false;
		UpdateBar();
	}

	void OnDisable()
	{
		handle.inputAction -= HandleInputInputAction;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, new Vector3(length, 0.5f, 0.5f)); 
	}
	
	void HandleInputInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		Vector3 worldPoint = input.GetInputCamera().camera.ScreenToWorldPoint(new Vector3(input.GetPosition().x, input.GetPosition().y, 0f));
		
		if (action == InputElement.InputAction.DOWN)
		{
			worldAnchor = worldPoint;
		}
		
		if (action == InputElement.InputAction.MOVE)
		{
			// Clamps the pointer's world x to the track, so the handle stays between centre -
			// halfLength and centre + halfLength.
			handle.transform.position = new Vector3(Mathf.Max(Mathf.Min(worldPoint.x, transform.position.x + halfLength), transform.position.x - halfLength),
				handle.transform.position.y, handle.transform.position.z);
			
			UpdateBar();
		}
	}
	
	public void SetPosition(float p)
	{
		// p of 0 puts the handle at the left end and 1 at the right. Values outside 0 to 1 are not
		// clamped here.
		handle.transform.position = new Vector3(
			transform.position.x - halfLength + length * p, handle.transform.position.y, handle.transform.position.z);
		UpdateBar();
	}
	
	private void UpdateBar()
	{
		// Example: centre 0, length 4 and the handle at x 1 give 1 - (0 - (1 - 2)) / 4 = 0.75.
		float relValue = 1f - ((transform.position.x - (handle.transform.position.x - halfLength)) / length);
		
		if (onUpdate != null)
		{
			onUpdate(relValue);
		}
		
		if (bar == null) return;

		bar.SetValue(relValue);
	}
}
