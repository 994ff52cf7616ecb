/*
 * Restores between 30 and 40 health to the player who took the bonus. Apply stores the amount in a
 * static field and plays the channel animation. ShowEffect adds the stored amount and spawns the
 * effect, so it must run after Apply has set the field.
 */
using UnityEngine;
using System.Collections;

public class Health : Bonus
{
	private const int MIN_HEALTH = 30;
	private const int MAX_HEALTH = 40;
	private static int qHealth;
	
	public Health() : base()
	{
		type = BonusType.HEALTH;
	}
	
	public static void ApplyLocal(GamePlayer p)
	{
		// Int Random.Range excludes the maximum, hence the +1, so that 40 can be drawn.
		int health = Random.Range(MIN_HEALTH, MAX_HEALTH + 1);
		JobManager.instance.StartCoroutine(Apply(p, health));
	}
	
	public static void ApplyFromServer(GamePlayer p, ServerMoveData moveData)
	{
		JobManager.instance.StartCoroutine(Apply(p, int.Parse(moveData.data[1])));
	}
	
	private static IEnumerator Apply(GamePlayer p, int health)
	{
		p.SetLastBonus(BonusType.HEALTH);
		
		qHealth = health;
		
		// The rotating camera close-up is used only while current health is below 40; MAX_HEALTH
		// serves here as that threshold.
		if (p.health < MAX_HEALTH)
		{
			p.character.EnablePersonalCamera();
			p.character.personalCamera.GetComponent<PersonalCamera>().RotateAroundPlayer(4f, 4f, Vector3.up);
		}
		
		p.character.face.QueueExpression(EyeType.CLOSED, MouthType.LAUGH);
		p.character.face.ResetLook();
		yield return JobManager.instance.StartCoroutine(p.character.Channel());
		yield return new WaitForSeconds(0.1f);
		
		p.character.face.ResetLook();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	public static void ShowEffect(GamePlayer p)
	{
		p.AddHealth(qHealth);
		
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject healthPrefab;
		
		if (qual < 2)
		{
			healthPrefab = BonusManager.GetInstance().healthEffectLo;
		}
		else
		{
			healthPrefab = BonusManager.GetInstance().healthEffect;
		}
		
		GameObject health = Object.Instantiate(healthPrefab) as GameObject;
		health.transform.position = p.character.transform.position;
	}
}
