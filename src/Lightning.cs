/*
 * Strikes every visible enemy at once with the same damage, which a valid shield blocks. Apply
 * stores the striker, targets and damage in static fields and starts the lightning animation.
 * ShowBuildEffect attaches charge effects to both hands; ShowStrikeEffects then removes them and
 * starts one strike job per target. Apply posts nothing itself: the action ends through
 * OnStrikesComplete, which clears the static state and posts OnActionComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lightning : Bonus
{
	private const int DAMAGE = 30;
	
	private static GamePlayer striker;
	private static List<GamePlayer> strikePlayers;
	private static int strikeDamage;
	
	private static GameObject lightningBuild1;
	private static GameObject lightningBuild2;
	
	public Lightning() : base()
	{
		type = BonusType.LIGHTNING;
	}
	
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers)
	{
		allPlayers.Remove(p);
		
		// The backward walk keeps indices valid during RemoveAt, and vanished players are not
		// struck. The server path repeats this filter and takes only the damage from the move
		// data.
		for (int i = allPlayers.Count; i > 0; i--)
		{
			GamePlayer other = allPlayers[i - 1];
			
			if (other.HasBonus(BonusType.VANISH))
			{
				allPlayers.RemoveAt(i - 1);
			}
		}
		
		// Local damage is 30 times the multiplier, for example 60 at a multiplier of 2.
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, DAMAGE * p.GetDamageMultiplier()));
	}
	
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, ServerMoveData moveData)
	{
		allPlayers.Remove(p);

		for (int i = allPlayers.Count; i > 0; i--)
		{
			GamePlayer other = allPlayers[i - 1];
			
			if (other.HasBonus(BonusType.VANISH))
			{
				allPlayers.RemoveAt(i - 1);
			}
		}
		
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, int.Parse(moveData.data[1])));
	}
	
	private static IEnumerator Apply(GamePlayer p, List<GamePlayer> otherPlayers, int damage)
	{
		striker = p;
		strikeDamage = damage;
		strikePlayers = otherPlayers;
		
		p.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.WRY);
		p.character.face.QueueExpression(EyeType.CLOSED, MouthType.WIDE);
		p.character.face.QueueExpression(EyeType.SCRUNCH, MouthType.GRITTED);
		yield return JobManager.instance.StartCoroutine(p.character.DoLightning());
	}
	
	public static void ShowBuildEffect(BMonkey character, Transform leftHand, Transform rightHand)
	{
		character.EnablePersonalCamera();
		
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject lightningBuildPrefab;
		
		if (qual < 2)
		{
			lightningBuildPrefab = BonusManager.GetInstance().lightningBuildEffectLo;
		}
		else
		{
			lightningBuildPrefab = BonusManager.GetInstance().lightningBuildEffect;
		}
		
		lightningBuild1 = Object.Instantiate(lightningBuildPrefab) as GameObject;
		lightningBuild1.transform.parent = leftHand;
		// Uses the prefab's own position and rotation as the offset and rotation relative to the
		// hand.
		lightningBuild1.transform.localPosition = lightningBuildPrefab.transform.position;
		lightningBuild1.transform.localRotation = lightningBuildPrefab.transform.rotation;
		
		lightningBuild2 = Object.Instantiate(lightningBuildPrefab) as GameObject;
		// Audio is turned off on the second copy so the charge sound plays once rather than twice.
		lightningBuild2.audio.enabled = false;
		lightningBuild2.transform.parent = rightHand;
		lightningBuild2.transform.localPosition = lightningBuildPrefab.transform.position;
		lightningBuild2.transform.localRotation = lightningBuildPrefab.transform.rotation;
		
		// Reads strikePlayers, so this must follow Apply; shielded targets raise their shield
		// overhead ahead of the strike.
		foreach (GamePlayer pl in strikePlayers)
		{
			if (pl.HasValidShield())
			{
				pl.character.DoShieldProtectAbove();
			}
		}
	}
	
	public static IEnumerator ShowStrikeEffects()
	{
		Debug.Log("ShowStrikeEffects");
		
		CameraManager.GetInstance().ChangeToRoaming();
		CameraManager.GetInstance().roamingCam.GetComponent<PersonalCamera>().Reset();
		CameraManager.GetInstance().roamingCam.transform.localPosition = CameraManager.GetInstance().roamingDefaultPos.localPosition;
		CameraManager.GetInstance().roamingCam.transform.localRotation = CameraManager.GetInstance().roamingDefaultPos.localRotation;
		
		yield return new WaitForSeconds(0.4f);
		
		if (lightningBuild1 != null)
		{
			Object.Destroy(lightningBuild1);
		}
		
		if (lightningBuild2 != null)
		{
			Object.Destroy(lightningBuild2);
		}
		
		// With no targets no jobs are created, so OnStrikesComplete is called directly after a 0.5
		// second pause.
		if (strikePlayers.Count > 0)
		{
			JobCollection jC = new JobCollection();
			jC.allJobsComplete += OnStrikesComplete;
			
			foreach (GamePlayer p in strikePlayers)
			{
				Job j = Job.make(ShowStrikeEffect(p));
				jC.AddJob(j);
				
				// Strikes are staggered 0.2 seconds apart, and OnStrikesComplete runs through
				// allJobsComplete once the collection reports every job done.
				yield return new WaitForSeconds(0.2f);
			}
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			OnStrikesComplete();
		}
	}
	
	private static void OnStrikesComplete()
	{
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	private static IEnumerator ShowStrikeEffect(GamePlayer p)
	{	
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject lightningStrikePrefab;
		
		if (qual < 2)
		{
			lightningStrikePrefab = BonusManager.GetInstance().lightningStrikeEffectLo;
		}
		else
		{
			lightningStrikePrefab = BonusManager.GetInstance().lightningStrikeEffect;
		}
		
		GameObject lightningStrike = Object.Instantiate(lightningStrikePrefab) as GameObject;
		
		if (p.HasValidShield())
		{
			p.ShowBlock();
			lightningStrike.transform.position = p.character.itemManager.shield.transform.position;
			
			// On a shielded target the strike lands on the shield, so the scorched-ground part is
			// removed and no health is taken.
			Transform ground = lightningStrike.transform.Find("LightningBurnedGround");
	
			if (ground != null)
			{
				Object.Destroy(ground.gameObject);
			}
			
			yield return new WaitForSeconds(0.6f);
			
			yield return JobManager.instance.StartCoroutine(p.character.EndShieldAbove());
		}
		else
		{
			lightningStrike.transform.position = p.character.transform.position;
			bool isDead = p.RemoveHealth(strikeDamage, striker.playerId);
			// Knockback receives true only when the hit was not lethal, and only survivors get up.
			yield return JobManager.instance.StartCoroutine(p.character.Knockback(!isDead));
			
			if (!isDead)
			{
				yield return JobManager.instance.StartCoroutine(p.character.Getup());
			}
		}
	}
	
	private static void Clean()
	{
		// Clears the list object that was passed in as allPlayers, so the caller sees it empty
		// afterwards.
		strikePlayers.Clear();
		striker = null;
		lightningBuild1 = null;
		lightningBuild2 = null;
	}
}
