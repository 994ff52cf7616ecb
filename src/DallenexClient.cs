/*
 * Unity component that, while enabled, forwards each new session reported by SessionHandler to the
 * shared client API instance.
 */
using UnityEngine;

public class DallenexClient : StaticScript 
{
	protected override void Awake()
	{
		base.Awake();
		name = "DallenexClient";
	}
	
	void OnEnable()
	{
		SessionHandler.Init();
		SessionHandler.onNewSession += OnNewSession;
	}
	
	void OnDisable()
	{
		SessionHandler.onNewSession -= OnNewSession;
	}
	
	void OnNewSession()
	{
		ZenroRa.DallenexClientAPI.instance.OnNewSession();
	}
}
