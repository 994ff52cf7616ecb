/*
 * Hits a player with a blown poison dart, dealing damage on impact and again on later ticks while
 * the bonus lasts. ApplyLocal or ApplyFromServer chooses the target and calls Apply, which queues
 * the striker, target, turns and damage in static fields and starts the striker's BlowDart
 * animation. The public DoTargetReaction, BlowDart and DartHit read that queue, so they must run
 * after Apply and before Clean. ApplyPreLocal and ApplyPreFromServer run ApplyEffect alone, with
 * no dart. Every finished path posts OnActionComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Poison : TurnBonus
{
	//   INSTANCED   //
	static GamePlayer striker;
	static GamePlayer queuedTargetPlayer;
	static int queuedTurns;
	static int queuedDamage;

	/// <summary>
	/// Per-bonus values: the tick damage, the striker credited for it, and the effect object
	/// RemoveEffect destroys.
	/// </summary>
	public int damage;
	public int strikerId;
	public GameObject effect;

	public Poison(int turns, int damage, int strikerId, GameObject effect) : base(turns)
	{
		this.damage = damage;
		this.strikerId = strikerId;
		if (effect != null)
		{
			this.effect = effect;
		}
		type = BonusType.POISON;
		nameCode = "Poison";
		dispColour = new Color(0f, 1f, 0f);
	}

	//   STATIC   //
	public static int TURNS = 4;
	public static int DAMAGE = 15;
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers)
	{
		// Mutates the caller's list: the striker and every vanished player are removed before a
		// target is picked.
		allPlayers.Remove(p);
		
		int pCount = allPlayers.Count;
		// Walks backwards so that RemoveAt never shifts entries not yet visited.
		for (int i = pCount; i > 0; i --)
		{
			GamePlayer vp = allPlayers[i-1];
			if (vp.HasBonus(BonusType.VANISH))
			{
				allPlayers.RemoveAt(i-1);
			}
		}
		int targetCount = allPlayers.Count;
		
		if (targetCount > 0)
		{
			int rnd = Random.Range(0, targetCount);
			// Four turns, at 15 damage times the striker's multiplier.
			JobManager.instance.StartCoroutine(Apply(p, allPlayers[rnd], TURNS, DAMAGE * p.GetDamageMultiplier()));
		} else
		{
			JobManager.instance.StartCoroutine(Pass(p));
		}
	}

	public static void ApplyPreLocal(GamePlayer p, Poison bonus)
	{
		// A tick with DAMAGE credited to the stored striker; isFromDart false means no dart is
		// destroyed.
		JobManager.instance.StartCoroutine(ApplyEffect(p, bonus.strikerId, DAMAGE, false));
	}

	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, ServerMoveData moveData)
	{
		// data[1] is the target id, data[2] the turns and data[3] the damage.
		int targetPlayerId = int.Parse(moveData.data[1]);
		if (targetPlayerId != -1)
		{
			int pCount= allPlayers.Count;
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
			JobManager.instance.StartCoroutine(Pass(p));
		}
	}

	public static void ApplyPreFromServer(GamePlayer p, ServerMoveData moveData)
	{
		Debug.Log("Poison.ApplyPreFromServer - moveData.data:" + moveData.data);
		// data[1] is the tick damage, and -1 means no striker id is credited.
		JobManager.instance.StartCoroutine(ApplyEffect(p, -1, int.Parse(moveData.data[1]), false));
	}


	static IEnumerator Pass(GamePlayer p)
	{
		yield return JobManager.instance.StartCoroutine(p.character.Pass());
		
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	static IEnumerator Apply(GamePlayer p, GamePlayer targetPlayer, int turns, int damage)
	{
		striker = p;
		queuedTargetPlayer = targetPlayer;
		queuedTurns = turns;
		queuedDamage = damage;
		
		p.character.EnablePersonalCamera();
		yield return JobManager.instance.StartCoroutine(p.character.BlowDart(targetPlayer));
	}

	public static void DoTargetReaction()
	{
		// The target turns to face the striker before either raising its shield or showing fear.
		queuedTargetPlayer.character.transform.LookAt(striker.character.transform);
		if (queuedTargetPlayer.HasValidShield())
		{
			queuedTargetPlayer.character.DoShieldProtect();
		} else
		{
			queuedTargetPlayer.character.face.CancelIdleLooks();
			queuedTargetPlayer.character.ChangeExpression(EyeType.AFRAID, MouthType.V_SAD);
		}
	}

	public static IEnumerator BlowDart(GameObject dart)
	{
		dart.transform.forward = -queuedTargetPlayer.character.transform.forward;
		// Squared distance divided by 400 sets the tween time. Example: 20 units apart gives 400,
		// so 1 second; 10 units apart gives 100, so 0.25 seconds.
		float dist = (dart.transform.position - queuedTargetPlayer.character.transform.position).sqrMagnitude;

		queuedTargetPlayer.character.EnablePersonalCamera();
		Vector3 cPos;
		if (queuedTargetPlayer.HasValidShield())
		{
			// The aim point is the shield's render center, pulled 0.2 back along the shield's
			// forward axis.
			cPos = queuedTargetPlayer.character.itemManager.shield.renderer.bounds.center;
			cPos -= queuedTargetPlayer.character.itemManager.shield.transform.forward * .2f;
		} else {
			cPos = queuedTargetPlayer.character.dartPos.transform.position;
		}
		iTween.MoveTo(dart, iTween.Hash("time", (dist/400f), "position", cPos, "easetype", iTween.EaseType.linear));
		// Waits frame by frame until iTween has no tweens left on the dart.
		while (iTween.Count(dart) > 0)
		{
			yield return null;
		}
		Debug.Log("cPos:" + cPos);
		Debug.Log("cPos2:" + queuedTargetPlayer.character.dartPos.transform.position);
		
		// The dart is parented to the shield or the spine so it moves with what it hit.
		if (queuedTargetPlayer.HasValidShield())
		{
			dart.transform.parent = queuedTargetPlayer.character.itemManager.shield.transform;
		}
		else
		{
			dart.transform.parent = queuedTargetPlayer.character.spine.transform;
		}

		yield return JobManager.instance.StartCoroutine(DartHit(dart));
	}

	public static IEnumerator DartHit(GameObject dart)
	{
		// A blocked dart ends the action with no damage and no Poison bonus added.
		if (queuedTargetPlayer.HasValidShield())
		{
			queuedTargetPlayer.ShowBlock();
			yield return new WaitForSeconds(.5f);
			yield return JobManager.instance.StartCoroutine(queuedTargetPlayer.character.EndShield());
			striker.character.itemManager.DestroyDart();
			
			Clean();
			Messenger.postMessage(GameMessageType.OnActionComplete);
		} else
		{
			GameObject poisonEffect = null;
			
			dart.audio.Play();
			// The effect object is created only if the target is not already poisoned; a repeat
			// poisoning adds a Poison with a null effect.
			if (!queuedTargetPlayer.HasBonus(BonusType.POISON))
			{
				int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
				GameObject poisonPrefab;
				if (qual < 2)
				{
					poisonPrefab = BonusManager.GetInstance().poisonEffectLo;
				} else
				{
					poisonPrefab = BonusManager.GetInstance().poisonEffect;
				}
				poisonEffect = Object.Instantiate(poisonPrefab) as GameObject;
				poisonEffect.transform.parent = queuedTargetPlayer.character.head.transform;
				poisonEffect.transform.localPosition = Vector3.zero;
				poisonEffect.transform.rotation = Quaternion.identity;
			}
			
			queuedTargetPlayer.AddBonus(new Poison(queuedTurns, queuedDamage, striker.playerId, poisonEffect));
			// The first damage lands at once. isFromDart true makes ApplyEffect destroy the dart
			// afterwards.
			yield return JobManager.instance.StartCoroutine(ApplyEffect(queuedTargetPlayer, striker.playerId, queuedDamage, true));
		}
	}

	public static IEnumerator ApplyEffect(GamePlayer p, int strikerId, int damage, bool isFromDart)
	{
		// Health loss is credited to strikerId, which is -1 for server ticks.
		bool isDead = p.RemoveHealth(damage, strikerId);
		
		p.character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
		if (!isDead)
		{
			p.character.soundManager.OnPoisoned();
			yield return JobManager.instance.StartCoroutine(p.character.Stumble());
		} else
		{
			yield return JobManager.instance.StartCoroutine(p.character.Knockback(false));
		}
		p.character.ChangeExpression(EyeType.DEFAULT_DIM, MouthType.OH);
		yield return new WaitForSeconds(.4f);
		
		// Ticks pass false here, so they never read striker, which Clean may already have cleared.
		if (isFromDart)
		{
			striker.character.itemManager.DestroyDart();
		}
		
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	/// <summary>
	/// queuedTurns and queuedDamage are not reset; the next Apply overwrites them.
	/// </summary>
	static void Clean()
	{
		Debug.Log("Poison.Clean");
		striker = null;
		queuedTargetPlayer = null;
	}

	public static void RemoveEffect(Poison bonus)
	{
		Object.Destroy(bonus.effect);
	}
}
