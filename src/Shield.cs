/*
 * Adds a Shield bonus to a player, picks a random expression, sometimes switches to the personal
 * camera, then plays the shield gain and posts OnActionComplete.
 */
using UnityEngine;
using System.Collections;

public class Shield : TurnBonus
{
	public static int TURNS = 3;

	public Shield(int turns) : base(turns)
	{
		type = BonusType.SHIELD;
		nameCode = "Shield";
	}
	
	public static void ApplyLocal(GamePlayer p)
	{
		JobManager.instance.StartCoroutine(Apply(p, TURNS));
	}

	public static void ApplyFromServer(GamePlayer p, ServerMoveData moveData)
	{
		// data[1] is the turn count.
		JobManager.instance.StartCoroutine(Apply(p, int.Parse(moveData.data[1])));
	}

	static IEnumerator Apply(GamePlayer p, int turns)
	{
		p.AddBonus(new Shield(turns));
		
		// Rolls 0 through 5: values 0–3 give WIDE, so two rolls in three, and 4–5 give SMILE.
		int expressionRoll = Random.Range(0, 6);
		if (expressionRoll < 4) {
			p.character.ChangeExpression(EyeType.LOOK_RIGHT, MouthType.WIDE);
		} else {
			p.character.ChangeExpression(EyeType.LOOK_RIGHT, MouthType.SMILE);
		}
		
		float cameraRoll = Random.Range(0f, 1f);
		// The personal camera shows on a 40% roll, and always when health is below 40.
		if (cameraRoll < 0.4f || p.health < 40) {
			p.character.EnablePersonalCamera();
		}
		yield return JobManager.instance.StartCoroutine(p.character.GainShield());
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
}
