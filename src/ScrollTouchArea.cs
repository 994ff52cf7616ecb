/*
 * Turns drags on the InputElement into scrolling of the ScrollArea on the same object. While the
 * input is held, the area is anchored and moved by half the input delta. On release or cancel it
 * is freed with vertical momentum.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
[RequireComponent(typeof(ScrollArea))]
public class ScrollTouchArea : MonoBehaviour
{
	public InputElement inputElement
	{
		get { return GetComponent<InputElement>(); }
	}

	public ScrollArea scrollArea
	{
		get { return GetComponent<ScrollArea>(); }
	}

	private Vector3 worldStartPoint;

	void OnEnable()
	{
		inputElement.inputAction += HandleInputAction;
	}

	void OnDisable()
	{
		inputElement.inputAction -= HandleInputAction;
	}

	private void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.OUT 
		    || action == InputElement.InputAction.CANCELLED)
		{
			scrollArea.isAnchored = false;
			// Only y momentum is set, negated like the drag scroll and scaled by 0.002.
			scrollArea.momentumY = -input.DeltaMovement().y * 0.002f;
		}
		else
		{
			scrollArea.isAnchored = true;
		    scrollArea.ScrollBy(
				input.GetInputCamera().pixelToWorldUnits * -input.DeltaMovement().x * 0.5f, 
				input.GetInputCamera().pixelToWorldUnits * -input.DeltaMovement().y * 0.5f);
		}
	}
}
