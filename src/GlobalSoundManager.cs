/*
 * Persistent sound singleton that keeps an on/off flag in PlayerPrefs ("isSoundOn", 1 by default)
 * and mutes all audio through AudioListener.volume. Awake restores the saved flag, and GetInstance
 * creates a host object when none exists.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class GlobalSoundManager : MonoBehaviour
{
	private static GlobalSoundManager instance;
	
	public bool isSoundOn = true;
	
	public static GlobalSoundManager GetInstance ()
	{
		if (instance == null) {
			GameObject gsObj = new GameObject ("GlobalSoundManager");
			instance = gsObj.AddComponent <GlobalSoundManager> ();
			DontDestroyOnLoad (gsObj);
		}
		return instance;
	}
	
	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}	
		Init();
	}
	private void Init() 
	{
		bool initSoundON = (PlayerPrefs.GetInt("isSoundOn", 1) == 1);
		ToggleSound(initSoundON);
	}
	
	public bool ToggleSound ()
	{
		return ToggleSound (!isSoundOn);
	}
	
	public bool ToggleSound(bool isOn) 
	{
		isSoundOn = isOn;
		PlayerPrefs.SetInt("isSoundOn", isSoundOn ? 1 : 0);
		AudioListener.volume = isSoundOn ? 1f : 0f;
		return isSoundOn;
	}
	
	/// <summary>
	/// Plays through the single required AudioSource, so each call replaces the clip and restarts
	/// playback.
	/// </summary>
	public void PlayClip (AudioClip clip)
	{
		if (isSoundOn) {
			audio.clip = clip;
			audio.Play ();
		}
	}
	
}
