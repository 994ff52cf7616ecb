using UnityEngine;
using ZenroRa;

/// <summary>
/// A view of the account overlay. The overlay makes it from its prefab, calls Opened, and calls
/// Closed before destroying it when another view takes its place.
/// </summary>
public class BaseGamenetView : MonoBehaviour, IDallenexOverlayView
{
	public GamenetOverlay overlay { get { return GamenetOverlay.instance; } }
	
	public DallenexClientAPI client { get { return DallenexClientAPI.instance; } }
	
	/// <summary>
	/// False once the view is hidden or destroyed, so replies that arrive later leave it alone.
	/// </summary>
	public bool isAlive { get { return this && gameObject.active; } }
	
	protected virtual void Awake()
	{
	}
	
	public virtual void Opened()
	{
	}
	
	public virtual void Closed()
	{
	}
	
	public GameObject GetParent()
	{
		return overlay.gameObject;
	}
}
