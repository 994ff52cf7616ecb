using UnityEngine;

/// <summary>
/// A bar filled to percent (0 to 1); here it draws nothing and keeps the value.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public float percent;
}
