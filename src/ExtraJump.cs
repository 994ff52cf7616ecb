/*
 * Grants a jump range increase that lasts a number of turns. Apply builds the pending bonus in the
 * static queue field, plays the channel animation and then nulls the field. ShowEffect hands
 * AddBonus whatever the field holds, so it must run during that animation to pass the pending
 * bonus rather than null.
 */
using UnityEngine;
using System.Collections;

public class ExtraJump : TurnBonus
{
	private static ExtraJump queue;
	public int extraRange;
	
	public ExtraJump(int turns, int extraRange) : base(turns)
	{
		type = BonusType.EXTRA_JUMP;
		nameCode = "ExtraJump";
		this.extraRange = extraRange;
	}
	
	private static int TURNS = 5;
	public static int EXTRA_RANGE = 1;
	
	public static void ApplyLocal(GamePlayer p)
	{
		// Locally the bonus always lasts 5 turns and adds 1 to the jump range.
		JobManager.instance.StartCoroutine(Apply(p, TURNS, EXTRA_RANGE));
	}
	
	public static void ApplyFromServer(GamePlayer p, ServerMoveData moveData)
	{
		// Server move data carries the turn count at index 1 and the extra range at index 2; a
		// non-numeric value makes int.Parse throw before anything starts.
		JobManager.instance.StartCoroutine(Apply(p, int.Parse(moveData.data[1]), int.Parse(moveData.data[2])));
	}
	
	private static IEnumerator Apply(GamePlayer p, int turns, int extraRange)
	{
		p.SetLastBonus(BonusType.EXTRA_JUMP);
		
		queue = new ExtraJump(turns, extraRange);
		
		p.character.face.QueueExpression(EyeType.LOOK_DOWN, MouthType.GRIN);
		yield return JobManager.instance.StartCoroutine(p.character.Channel());
		
		Clean();
		
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	public static void ShowEffect(GamePlayer p)
	{
		p.AddBonus(queue);
		
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject extraJumpPrefab;
		
		if (qual < 2)
		{
			extraJumpPrefab = BonusManager.GetInstance().extraJumpEffectLo;
		}
		else
		{
			extraJumpPrefab = BonusManager.GetInstance().extraJumpEffect;
		}
		
		GameObject extraJump = Object.Instantiate(extraJumpPrefab) as GameObject;
		extraJump.transform.position = p.character.transform.position;
	}
	
	private static void Clean()
	{
		queue = null;
	}
}
