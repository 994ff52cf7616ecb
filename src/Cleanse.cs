/*
 * Removes every bonus from all players except the caster, with a sound and an effect on each
 * target. Apply keeps the target list in a static field while the character's cleanse animation
 * runs, then clears it. ShowEffect iterates that field, so it has to be called within that window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cleanse : Bonus
{
	private static List<GamePlayer> cleanseList;

	public Cleanse() : base()
	{
		type = BonusType.CLEANSE;
	}

	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers)
	{
		// The caster is removed from the caller's own list, and Apply later clears that same list
		// object.
		allPlayers.Remove(p);
		JobManager.instance.StartCoroutine(Apply(p, allPlayers));
	}
	
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers)
	{
		allPlayers.Remove(p);
		JobManager.instance.StartCoroutine(Apply(p, allPlayers));
	}
	
	private static IEnumerator Apply(GamePlayer p, List<GamePlayer> removePlayers)
	{
		cleanseList = removePlayers;
		
		p.character.face.QueueExpression(EyeType.ANGRY_THIN, MouthType.WRY);
		yield return JobManager.instance.StartCoroutine(p.character.DoCleanse());
		yield return new WaitForSeconds(0.8f);
		
		cleanseList.Clear();

		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	public static void ShowEffect()
	{
		CameraManager.GetInstance().ResetCamera();
		BonusManager.GetInstance().cleanseSound.Play();

		foreach (GamePlayer pl in cleanseList)
		{
			pl.RemoveBonuses();
			
			// Quality is read for each target; a level below 2 selects the lighter prefab.
			int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
			GameObject cleansePrefab;
			
			if (qual < 2)
			{
				cleansePrefab = BonusManager.GetInstance().cleanseEffectLo;
			}
			else
			{
				cleansePrefab = BonusManager.GetInstance().cleanseEffect;
			}
			
			GameObject cleanse = Object.Instantiate(cleansePrefab) as GameObject;
			cleanse.transform.position = pl.character.transform.position;
		}
	}
}
