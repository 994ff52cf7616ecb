/*
 * Sets off a mine under a player for damage from 40 to 50, drawn locally or read from the server.
 * A lethal hit gets an extra close-up sequence first. Apply then removes health with no striker
 * credited, spawns a lava effect, plays knockback and getup, and posts OnActionComplete.
 */
using UnityEngine;
using System.Collections;

public class Mine : Bonus
{
	const int MIN_DAMAGE = 40;
	const int MAX_DAMAGE = 50;

	public Mine() : base()
	{
		type = BonusType.MINE;
	}

	public static void ApplyLocal(GamePlayer p, Arena arena)
	{
		// The int overload excludes the upper bound, so MAX_DAMAGE+1 makes 40 through 50 all
		// possible.
		int damage = Random.Range(MIN_DAMAGE, MAX_DAMAGE+1);
		JobManager.instance.StartCoroutine(Apply(p, arena, damage));
	}

	public static void ApplyFromServer(GamePlayer p, Arena arena, ServerMoveData moveData)
	{
		int strikeDamage = int.Parse(moveData.data[1]);
		JobManager.instance.StartCoroutine(Apply(p, arena, strikeDamage));
	}

	static IEnumerator Apply(GamePlayer p, Arena arena, int damage)
	{
		// Checked before RemoveHealth. Example: with health 45 and damage 47 the close-up plays,
		// and the tile's old bonus is restored and then reset within it.
		if (p.health <= damage)
		{
			arena.tiles[p.x, p.y].RestoreOldBonus();
			p.RemoveBonus(BonusType.SLEEP);
			p.character.EnablePersonalCamera();
			p.character.personalCamera.GetComponent<PersonalCamera>().RotateAroundPlayerBy(26f, -0.03f, p.character.transform.right);

			p.character.face.QueueExpression(EyeType.AFRAID, MouthType.FEAR);
			yield return JobManager.instance.StartCoroutine(p.character.LookDown());
			
			p.character.face.QueueExpression(EyeType.SCRUNCH, MouthType.FEAR);
			yield return new WaitForSeconds(.25f);
			arena.tiles[p.x, p.y].Reset();
		}
		// -1 as the striker id, since no player caused this damage.
		bool isDead = p.RemoveHealth(damage, -1);

		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject lavaPrefab;
		if (qual < 2)
		{
			lavaPrefab = BonusManager.GetInstance().lavaEffectLo;
		} else
		{
			lavaPrefab = BonusManager.GetInstance().lavaEffect;
		}
		GameObject lava = Object.Instantiate(lavaPrefab) as GameObject;
		lava.transform.position = p.character.transform.position;
		
		yield return JobManager.instance.StartCoroutine(p.character.Knockback(!isDead));
		if (!isDead)
		{
			yield return JobManager.instance.StartCoroutine(p.character.Getup());
			yield return new WaitForSeconds(.4f);
		} else
		{
			// A death holds for 2 seconds instead of running getup and the 0.4-second pause.
			yield return new WaitForSeconds(2);
		}
		
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
}
