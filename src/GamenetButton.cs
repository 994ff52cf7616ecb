/*
 * While the sibling input element is pressed, every child sprite is tinted darker; release or
 * leaving the element restores it. The handler is attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;

[RequireComponent( typeof(InputElement) )]
public class GamenetButton : MonoBehaviour {

	/// <summary>
	/// Child sprites are looked up once, so sprites added later are never tinted.
	/// </summary>
	GeekSprite[] cache;
	GeekSprite[] sprites {
		get {
			if(cache == null) {
				cache = GetComponentsInChildren<GeekSprite>();
			}
			return cache;
		}
	}

	InputElement inputElement {
		get {
			return GetComponent<InputElement>();
		}
	}

	Color[] defaultColors;
	Color[] activeColors;

	/// <summary>
	/// The first child's colours are used for all sprites. Multiplying by 0.5 also halves alpha:
	/// opaque white (1,1,1,1) becomes (0.5,0.5,0.5,0.5).
	/// </summary>
	void Start() {
		defaultColors = sprites[0].config.colors;
		activeColors = new Color[]{defaultColors[0] * 0.5f, defaultColors[1] * 0.5f, defaultColors[2] * 0.5f, defaultColors[3] * 0.5f};
	}

	void OnEnable() {
		inputElement.inputAction += HandleInputAction;
	}

	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.DOWN) {
			foreach (GeekSprite s in sprites) {
				s.config.colors = activeColors;
				s.UpdateColors();
				GeekSprite9Slice g = GetComponent<GeekSprite9Slice>();
				if(g != null) {
					g.Rescale();
				}
			}
		} else if(action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT) {
			foreach (GeekSprite s in sprites) {
				s.config.colors = defaultColors;
				s.UpdateColors();
				GeekSprite9Slice g = GetComponent<GeekSprite9Slice>();
				if(g != null) {
					g.Rescale();
				}
			}
		}
	}

	void OnDisable() {
		inputElement.inputAction -= HandleInputAction;
	}
}
