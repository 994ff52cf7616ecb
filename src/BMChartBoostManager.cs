/*
 * Keeps one shared instance that survives scene loads: GetInstance builds a host GameObject on
 * first use, and Awake adopts the first instance to wake, then runs Init.
 */
using UnityEngine;

public class BMChartBoostManager : MonoBehaviour
{
	private static BMChartBoostManager instance;
	
	public static BMChartBoostManager GetInstance() 
	{
		if (instance == null) 
		{
			GameObject go = new GameObject("BMChartBoostManager");
			instance = go.AddComponent<BMChartBoostManager>();
			DontDestroyOnLoad(go);
		}
		return instance;
	}
	
	void Awake()
	{
		if (instance == null)
			instance = this;
		Init();
	}
	
	void Init()
	{
	}
}
