/*
 * Keeps one live instance of this camera input handler. With removePrevious a new instance
 * destroys the old one's object; otherwise the newcomer destroys itself. SetEnabled sets a shared
 * flag that the current instance and later ones adopt.
 */
using UnityEngine;

public class SingletonCameraInputHandler : CameraInputHandler
{
	public static SingletonCameraInputHandler instance;
	public bool removePrevious = true;

	static bool mouseEnabled = true;

	public static bool isEnabled()
	{
		return mouseEnabled;
	}

	public static void SetEnabled(bool on)
	{
		mouseEnabled = on;

		if (instance)
		{
			instance.enabled = isEnabled();
		}
	}
	
	protected override void Awake()
	{
		base.Awake();

		if (instance != null && ! removePrevious)
		{
			Destroy(gameObject);
			return;
		}
		
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}
		
		instance = this;
		enabled = isEnabled();
	}
	
	protected override void OnDestroy()
	{	
		base.OnDestroy();
		
		if (instance == this)
		{
			instance = null;
		}
	}
}
