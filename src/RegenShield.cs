/*
 * Gives a player a Shield bonus and, as the "FULL REGEN" bonus, restores health and clears poison.
 * Apply starts ShowHealthEffect without waiting for it, then posts OnActionComplete once
 * GainShield ends. ShowHealthEffect adds the health, removes POISON and spawns the health effect
 * one second after it starts.
 */
using UnityEngine;
using System.Collections;

public class RegenShield : TurnBonus
{
	public static int HEALTH = 100;
	public static int TURNS = 5;
	
	public RegenShield(int turns) : base(turns)
	{
		type = BonusType.SHIELD;
		nameCode = "RegenShield";
	}

	public static void ApplyLocal(GamePlayer p)
	{
		JobManager.instance.StartCoroutine(Apply(p, TURNS, HEALTH));
	}

	public static void ApplyFromServer(GamePlayer p, ServerMoveData moveData)
	{
		// data[1] is the turn count and data[2] the health to add.
		JobManager.instance.StartCoroutine(Apply(p, int.Parse(moveData.data[1]), int.Parse(moveData.data[2])));
	}

	static IEnumerator Apply(GamePlayer p, int turns, int health)
	{
		BonusManager.GetInstance().UpdateBonusLabel("FULL REGEN");
		p.AddBonus(new Shield(turns));
		p.character.ChangeExpression(EyeType.LOOK_UP, MouthType.WIDE);
		p.character.EnablePersonalCamera();
		JobManager.instance.StartCoroutine(ShowHealthEffect(p, health));
		yield return JobManager.instance.StartCoroutine(p.character.GainShield());
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	static IEnumerator ShowHealthEffect(GamePlayer p, int health)
	{
		yield return new WaitForSeconds(1);

		p.AddHealth(health);
		p.RemoveBonus(BonusType.POISON);
		
		GameObject healthPrefab = BonusManager.GetInstance().healthEffect;
		GameObject healthEffect = Object.Instantiate(healthPrefab) as GameObject;
		healthEffect.transform.position = p.character.transform.position;
	}
}
