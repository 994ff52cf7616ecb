/*
 * Shoots one randomly chosen visible enemy for a fixed damage scaled by the shooter's multiplier,
 * or passes the turn when nobody can be targeted. Apply stores the shooter, target and damage in
 * static fields, runs the shooting animation and then clears the shooter and target. Activate,
 * which resolves the hit, reads those fields, so it must run while that animation is in progress.
 * A shielded target takes three shield impacts and no damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GatlingGun : Bonus
{
	private const int DAMAGE = 75;
	
	private static GamePlayer targetPlayer;
	private static GamePlayer striker;
	private static int strikeDamage;

	public GatlingGun() : base()
	{
		
	}
	
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers)
	{
		allPlayers.Remove(p);
		
		// Walks backwards so RemoveAt does not shift the entries still to be checked; players with
		// Vanish cannot be targeted.
		for (int i = allPlayers.Count; i > 0; i--)
		{
			GamePlayer other = allPlayers[i - 1];
			
			if (other.HasBonus(BonusType.VANISH))
			{
				allPlayers.RemoveAt(i - 1);
			}
		}
		
		int otherPlayerCount = allPlayers.Count;
		
		if (otherPlayerCount > 0)
		{
			// The upper bound is exclusive, so each remaining player is equally likely. Damage is
			// 75 times the multiplier, for example 150 at a multiplier of 2.
			int index = Random.Range(0, otherPlayerCount);
			JobManager.instance.StartCoroutine(Apply(p, allPlayers[index], DAMAGE * p.GetDamageMultiplier()));
		}
		else
		{
			JobManager.instance.StartCoroutine(Pass(p));
		}
	}
	
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, ServerMoveData moveData)
	{
		int targetPlayerId = int.Parse(moveData.data[1]);
		
		// A target id of -1 means the server found no target, so the turn passes; so does an id
		// that matches no player, such as one who just left.
		if (targetPlayerId != -1)
		{
			for (int i = 0, count = allPlayers.Count; i < count; i++)
			{
				GamePlayer gp = allPlayers[i];
				
				if (gp.playerId == targetPlayerId)
				{
					// Damage comes from index 2 of the move data rather than from DAMAGE.
					JobManager.instance.StartCoroutine(Apply(p, gp, int.Parse(moveData.data[2])));
					return;
				}
			}
			JobManager.instance.StartCoroutine(Pass(p));
		}
		else
		{
			JobManager.instance.StartCoroutine(Pass(p));
		}
	}
	
	private static IEnumerator Pass(GamePlayer p)
	{
		yield return JobManager.instance.StartCoroutine(p.character.Pass());
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	private static IEnumerator Apply(GamePlayer p, GamePlayer target, int damage)
	{
		BonusManager.GetInstance().UpdateBonusLabel("GATLING GUN");
		
		targetPlayer = target;
		striker = p;
		strikeDamage = damage;
		
		// The shield is raised here so it is already up when Activate plays the impacts.
		if (targetPlayer.HasValidShield())
		{
			targetPlayer.character.DoShieldProtect();
		}
		
		p.character.EnablePersonalCamera();
		p.character.ChangeExpression(EyeType.LOOK_RIGHT, MouthType.WRY);

		// Turns shooter and target to face each other before the animation starts.
		striker.character.transform.LookAt(targetPlayer.character.transform);
		targetPlayer.character.transform.LookAt(striker.character.transform);
		
		yield return JobManager.instance.StartCoroutine(p.character.DoGatlingGun());
		yield return new WaitForSeconds(0.2f);
		
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	public static IEnumerator Activate()
	{
		yield return new WaitForSeconds(1f);
	
		targetPlayer.character.EnablePersonalCamera();
		
		if (targetPlayer.HasValidShield())
		{
			targetPlayer.character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
			yield return JobManager.instance.StartCoroutine(targetPlayer.character.DoShieldImpact());
			yield return new WaitForSeconds(0.2f);
			yield return JobManager.instance.StartCoroutine(targetPlayer.character.DoShieldImpact());
			yield return new WaitForSeconds(0.2f);
			yield return JobManager.instance.StartCoroutine(targetPlayer.character.DoShieldImpact());
			yield return new WaitForSeconds(0.5f);
			yield return JobManager.instance.StartCoroutine(targetPlayer.character.EndShield());
			striker.character.face.ChangeExpression(EyeType.ANGRY_THIN, MouthType.WRY);
		}
		else
		{
			// RemoveHealth reports whether the hit was lethal; a downed target is knocked back but
			// does not get up.
			bool isDead = targetPlayer.RemoveHealth(strikeDamage, striker.playerId);
			yield return JobManager.instance.StartCoroutine(targetPlayer.character.Knockback(false));
			
			if (!isDead)
			{
				yield return JobManager.instance.StartCoroutine(targetPlayer.character.Getup());
			}
		}
		
		striker.character.EnablePersonalCamera();
	}
	
	/// <summary>
	/// strikeDamage is left as it is; the next Apply overwrites it.
	/// </summary>
	private static void Clean()
	{
		targetPlayer = null;
		striker = null;
	}
}
