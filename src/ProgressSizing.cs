using UnityEngine;

/// <summary>
/// A bar sized to a value from 0 to 1; here it draws nothing and keeps the value.
/// </summary>
public class ProgressSizing : MonoBehaviour
{
	public float value;

	public void SetValue(float value)
	{
		this.value = value;
	}
}
