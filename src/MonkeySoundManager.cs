/*
 * Plays a character's sounds through the GameObject's AudioSource. Each event handler passes its
 * PitchedSound to PlayPitchedSound, which swaps in the clip and pitch and restarts the source, so
 * a new sound cuts off the one playing. Idle-animation sounds instead use PlayOneShot after a
 * delay set per entry.
 */
using UnityEngine;
using System;
using System.Collections;

public class MonkeySoundManager : MonoBehaviour {

    public PitchedSound jump, land, punch, poisoned, knockback, laugh, death, celebrateShort, celebrate, celebrateLong, win;
	public IdleAnimSound[] idleAnimSounds;

    public float pitch = 1f;
    /// <summary>
    /// Static, so it is shared by every instance. Once any character plays its death sound, OnDie
    /// stays silent for all of them until other code sets this back to false.
    /// </summary>
    public static bool isDyingSound = false;
    static bool isJumpingSound = false;

	/// <summary>
	/// A coroutine, so the caller must start it with StartCoroutine. It yields once per frame until
	/// the jump clip stops playing.
	/// </summary>
	public IEnumerator OnJump()
	{		
        if(!isJumpingSound)
        {            
            audio.clip = jump.clip;
            audio.pitch = jump.pitch;
            audio.Play();
            while (audio.isPlaying)
            {
                yield return null;
            }
            isJumpingSound = false;
        }		
	}

    public void OnKnockback()
    {
        PlayPitchedSound(knockback);
	}
	
	public void OnPunched()
    {
        PlayPitchedSound(punch);	
	}
	
	public void OnLand()
    {
        PlayPitchedSound(land);	
	}
	
	public void OnPoisoned()
    {        
        PlayPitchedSound(poisoned);        
    }

    public void OnLaugh()
    {
        PlayPitchedSound(laugh);
	}
		
	public void OnDie()
    { 
		if(!isDyingSound) 
        {
            PlayPitchedSound(death);
            isDyingSound = true;
		}
    }
    
    public void OnCelebrateShort()
    {        
        PlayPitchedSound(celebrateShort);
	}
		
	public void OnCelebrate()
    {
        PlayPitchedSound(celebrate);	
	}
	
	public void OnCelebrateLong()
    {
        PlayPitchedSound(celebrateLong);	
	}
	
    public void OnWin()
    {
        PlayPitchedSound(win);
    }
    
    public void PlayPitchedSound(PitchedSound pSound)
    {
        Debug.Log("MSM.PlayPitchedSound:"+pSound.clip);
        audio.clip = pSound.clip;
        audio.pitch = pSound.pitch;
        audio.Play ( );
    }

	public void PlayClip(AudioClip clip)
	{
		Debug.Log("MSM.PlayClip - clip:"+clip);
		audio.clip = clip;
		audio.pitch = 1;
		audio.Play();
	}
	
	/// <summary>
	/// Only the first entry named anim is used. If that entry's clip is null the search still
	/// stops, and when no entry matches, nothing plays.
	/// </summary>
	public IEnumerator PlayIdleAnimSound(string anim)
	{
		for(int i = 0; i < idleAnimSounds.Length; i++)
		{
			if(idleAnimSounds[i].name == anim)
			{
				if(idleAnimSounds[i].clip != null)
				{
					yield return new WaitForSeconds(idleAnimSounds[i].delay);
					audio.PlayOneShot(idleAnimSounds[i].clip);
				}
				break;
			}			
		}
	}
}

[Serializable]
public class PitchedSound {

	public AudioClip clip;
	public float pitch = 1;
}

[Serializable]
public class IdleAnimSound {

	public AudioClip clip;
	public float delay = 0;
	public string name;
}
