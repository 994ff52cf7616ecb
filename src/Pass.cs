/*
 * Plays a player's pass animation on their personal camera and posts OnActionComplete when it
 * ends, the same way for local and server moves.
 */
using UnityEngine;
using System.Collections;

public class Pass
{
	public Pass()
	{

	}

	public static void ApplyLocal(GamePlayer p)
	{
		JobManager.instance.StartCoroutine(Apply(p));
	}

	public static void ApplyFromServer(GamePlayer p)
	{
		JobManager.instance.StartCoroutine(Apply(p));
	}

	static IEnumerator Apply(GamePlayer p)
	{
		p.character.EnablePersonalCamera();
		yield return JobManager.instance.StartCoroutine(p.character.Pass());
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
}
