/*
 * Drops a meteor on the visible player with the highest value from the caster's GetDamageTaken, in
 * a damage tier set by that value. ApplyLocal chooses the target and tier, while ApplyFromServer
 * reads them from move data. Both hand off to Apply, which stores the striker, target and damage
 * in static fields and starts the caster's meteor animation. ShowBuildEffect and ShowStrike are
 * public and read those fields, so they must run between Apply and Clean. ShowStrike resolves the
 * hit and posts OnActionComplete. A target id of -1, or one matching no player, leads to Pass
 * instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Meteor : Bonus
{
	/// <summary>
	/// DAMAGES[i] pairs with RANGES[i]: the tier is the first index whose bound is greater than the
	/// highest damage value.
	/// </summary>
	static int[] DAMAGES = {30, 40, 50};
	static int[] RANGES = {75, 150, 20000};
	public Meteor() : base()
	{
		type = BonusType.METEOR;
	}

	static GamePlayer striker;
	static GamePlayer strikeTargetPlayer;
	static int strikeDamage;
	static GameObject meteorBuild1;
	static GameObject meteorBuild2;

	/// <summary>
	/// Count of players other than the striker who are not under VANISH. CheckVisibleCount sets it,
	/// and ShowStrike reads it to pick the camera.
	/// </summary>
	static int allVisibleCount = 0;
	
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers)
	{
		int pCount = allPlayers.Count;
		List<GamePlayer> possibleVictims = new List<GamePlayer>();
		// Seeded with p, so if no player qualifies p stays the only entry and becomes the target
		// while maxDamage stays -1.
		possibleVictims.Add(p);
		
		int maxDamage = -1;
		for (int i = 0; i < pCount; i ++)
		{
			GamePlayer vp = allPlayers[i];
			if (!vp.HasBonus(BonusType.VANISH))
			{
				int damage = p.GetDamageTaken(vp.playerId);
				// A strictly higher value restarts the tie list, and an equal value joins it.
				if (damage > maxDamage)
				{
					possibleVictims.Clear();
					possibleVictims.Add(vp);
					maxDamage = damage;
				} else if (damage == maxDamage)
				{
					possibleVictims.Add(vp);
				}
			}
		}

		int rangeNum = 0;
		int meteorDamage = DAMAGES[0];
		// Example: a maxDamage of 120 fails the check against 75 and passes against 150, giving
		// tier 1, 40 damage and the "BIG METEORITE" label. A value below 75 gives tier 0 and 30
		// damage.
		for (int i = 0; i < RANGES.Length; i ++)
		{
			if (maxDamage < RANGES[i])
			{
				rangeNum = i;
				break;
			} 
		}
		meteorDamage = DAMAGES[rangeNum];
		// The int overload of Random.Range excludes the upper bound, so any tied victim can be
		// chosen.
		GamePlayer target = possibleVictims[Random.Range(0, possibleVictims.Count)];

		CheckVisibleCount(p, allPlayers);

		// The tier damage is multiplied by the caster's damage multiplier. rangeNum travels on
		// only to choose the label.
		JobManager.instance.StartCoroutine(Apply(p, target, meteorDamage * p.GetDamageMultiplier(), rangeNum));
	}

	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, ServerMoveData moveData)
	{
		// data[1] is the target id, data[2] the damage and data[3] the tier.
		int targetPlayerId = int.Parse(moveData.data[1]);
		if (targetPlayerId != -1)
		{
			CheckVisibleCount(p, allPlayers);
			
			int pCount = allPlayers.Count;
			for (int i = 0; i < pCount; i ++)
			{
				GamePlayer vp = allPlayers[i];
				if (vp.playerId == targetPlayerId)
				{
					JobManager.instance.StartCoroutine(Apply(p, vp, int.Parse(moveData.data[2]), int.Parse(moveData.data[3])));
					return;
				}
			}
			// An id that matches no player, such as one who just left, passes too.
			JobManager.instance.StartCoroutine(Pass(p));
		} else
		{
			Debug.Log("---PASS");
			JobManager.instance.StartCoroutine(Pass(p));
		}
	}

	static void CheckVisibleCount(GamePlayer p, List<GamePlayer> allPlayers)
	{
		allVisibleCount = 0;
		int pCount = allPlayers.Count;
		for (int i = 0; i < pCount; i ++)
		{
			GamePlayer vp = allPlayers[i];
			if (vp != p && !vp.HasBonus(BonusType.VANISH))
			{
				allVisibleCount ++;
			}
		}
	}

	static IEnumerator Pass(GamePlayer p)
	{
		yield return JobManager.instance.StartCoroutine(p.character.Pass());
		
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	static IEnumerator Apply(GamePlayer p, GamePlayer targetPlayer, int damage, int range)
	{
		// Tier 0 leaves the bonus label unchanged.
		if (range == 1)
		{
			BonusManager.GetInstance().UpdateBonusLabel("BIG METEORITE");
		} else if (range == 2)
		{
			BonusManager.GetInstance().UpdateBonusLabel("EPIC METEORITE");
		}
		
		striker = p;
		strikeDamage = damage;
		strikeTargetPlayer = targetPlayer;
		
		p.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.WRY);
		
		p.character.face.QueueExpression(EyeType.CLOSED, MouthType.WIDE);
		p.character.face.QueueExpression(EyeType.SCRUNCH, MouthType.GRITTED);

		yield return JobManager.instance.StartCoroutine(p.character.DoMeteor());
	}

	public static void ShowBuildEffect(BMonkey character, Transform leftHand, Transform rightHand)
	{
		//Position the meteor chunks on the player's hands and play their building effects
		character.EnablePersonalCamera();
		
		// Quality levels below 2 use the low-detail prefabs, and ShowStrike chooses the same way.
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject meteorBuildEffectPrefab;
		if (qual < 2)
		{
			meteorBuildEffectPrefab = BonusManager.GetInstance().meteorBuildEffectLo;
		} else
		{
			meteorBuildEffectPrefab = BonusManager.GetInstance().meteorBuildEffect;
		}
		meteorBuild1 = Object.Instantiate(meteorBuildEffectPrefab) as GameObject;
		meteorBuild1.transform.parent = leftHand;
		// The prefab's own position and rotation are reused as the local offset under each hand.
		meteorBuild1.transform.localPosition = meteorBuildEffectPrefab.transform.position;
		meteorBuild1.transform.localRotation = meteorBuildEffectPrefab.transform.rotation;
		
		meteorBuild2 = Object.Instantiate(meteorBuildEffectPrefab) as GameObject;
		meteorBuild2.transform.parent = rightHand;
		meteorBuild2.transform.localPosition = meteorBuildEffectPrefab.transform.position;
		meteorBuild2.transform.localRotation = meteorBuildEffectPrefab.transform.rotation;
	}

	public static IEnumerator ShowStrike()
	{
		MouthType mouth = MouthType.DEFAULT;
		// Random.Range(0, 3) yields 0, 1 or 2, so one case always matches.
		int rnd = Random.Range(0, 3);
		switch (rnd)
		{
			case 0:
				mouth = MouthType.FEAR;
				break;
			case 1:
				mouth = MouthType.OH;
				break;
			case 2:
				mouth = MouthType.WORRY;
				break;
		}

		if (strikeTargetPlayer.HasValidShield())
		{
			strikeTargetPlayer.character.DoShieldProtectAbove();
		} else
		{
			// A lethal hit always shows FEAR, whatever mouth was rolled.
			if (strikeTargetPlayer.health <= strikeDamage)
			{
				mouth = MouthType.FEAR;
			}
			strikeTargetPlayer.character.ChangeExpression(EyeType.LOOK_UP, mouth);
		}
		
		// With no other visible players the view follows the target's personal camera; otherwise
		// the main camera is reset.
		if (allVisibleCount < 1)
		{
			strikeTargetPlayer.character.EnablePersonalCamera();
		} else
		{
			CameraManager.GetInstance().ResetCamera();
		}
		
		yield return new WaitForSeconds(.4f);
		
		//Destroy the child meteor prefabs
		if (meteorBuild1 != null)
		{
			Object.Destroy(meteorBuild1);
		}
		if (meteorBuild2 != null)
		{
			Object.Destroy(meteorBuild2);
		}
		
		//Show the meteor strike
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject meteorStrikePrefab;
		if (qual < 2)
		{
			meteorStrikePrefab = BonusManager.GetInstance().meteorStrikeEffectLo;
		} else
		{
			meteorStrikePrefab = BonusManager.GetInstance().meteorStrikeEffect;
		}
		GameObject meteorStrike = Object.Instantiate(meteorStrikePrefab) as GameObject;
		
		Vector3 targetPos;
		if (strikeTargetPlayer.HasValidShield())
		{
			targetPos = strikeTargetPlayer.character.head.position;
		} else
		{
			targetPos = strikeTargetPlayer.character.transform.position;
		}
		
		// The meteor starts at a fixed point high above the board. The 1.5-second wait below
		// matches the tween time, so the meteor has just arrived.
		meteorStrike.transform.position = new Vector3(-7, 50, 7);
		iTween.MoveTo(meteorStrike, iTween.Hash("time", 1.5f, "position", targetPos, "easetype", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(1.5f);
		
		//Player animation
		meteorStrike.transform.localScale = Vector3.one * .001f;
		
		GameObject meteorImpactPrefab;
		if (qual < 2)
		{
			meteorImpactPrefab = BonusManager.GetInstance().meteorImpactEffectLo;
		} else
		{
			meteorImpactPrefab = BonusManager.GetInstance().meteorImpactEffect;
		}
		GameObject meteorImpact = Object.Instantiate(meteorImpactPrefab) as GameObject;
		meteorImpact.transform.position = targetPos;
		
		// Resets the striker's stored value for this target, whether or not a shield blocks the
		// hit.
		striker.ResetDamageTaken(strikeTargetPlayer.playerId);
		
		if (strikeTargetPlayer.HasValidShield())
		{
			strikeTargetPlayer.ShowBlock();
			yield return new WaitForSeconds(1f);
			strikeTargetPlayer.character.face.ResetLook();
			yield return JobManager.instance.StartCoroutine(strikeTargetPlayer.character.EndShieldAbove());
			yield return new WaitForSeconds(0.2f);
		} else
		{
			bool isDead = strikeTargetPlayer.RemoveHealth(strikeDamage, striker.playerId);
			// The first Knockback argument is true only when the target survives.
			yield return JobManager.instance.StartCoroutine(strikeTargetPlayer.character.Knockback(!isDead, 1.5f));
			if (!isDead)
			{
				yield return JobManager.instance.StartCoroutine(strikeTargetPlayer.character.Getup());
			} else if (strikeTargetPlayer.isMe && striker.isMe)
			{
				AchievementManager.GetInstance().RecordAchievement(AchievementType.PWNED);
			}
		}
		
		Object.Destroy(meteorStrike);
		
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	/// <summary>
	/// Only drops references; ShowStrike has already destroyed the spawned objects.
	/// </summary>
	static void Clean()
	{
		striker = null;
		strikeTargetPlayer = null;
		meteorBuild1 = null;
		meteorBuild2 = null;
	}
}
