/*
 * Runs the Berserker turn bonus. Apply stores a new Berserker in the static queue, plays the
 * character's animation with an optional close-up, then clears the queue and posts
 * OnActionComplete. ShowEffect spawns the effect and adds the queued bonus to the player, so it
 * has to run before Clean sets queue to null.
 */
using UnityEngine;
using System.Collections;

public class Berserker : TurnBonus
{
	public const string shader = "VertexLit";
	public int multiplier = 2;
	/// <summary>
	/// Counts Apply calls across all players; the first one always gets the close-up.
	/// </summary>
	private static int count;
	public Berserker(int turns, int multiplier) : base(turns) 
	{ 
		type = BonusType.BERSERKER;
		nameCode = "Berserker";
		this.multiplier = multiplier;
	}
	
	public static int TURNS = 4;
	public static int MULTIPLIER = 2;
	static Berserker queue;
	
	public static void ApplyLocal(GamePlayer p)
	{
		JobManager.instance.StartCoroutine( Apply(p, TURNS, MULTIPLIER) );
	}
	
	public static void ApplyFromServer(GamePlayer p, ServerMoveData moveData)
	{
		// moveData.data[1] gives the turns and data[2] the multiplier.
		JobManager.instance.StartCoroutine( Apply(p, int.Parse(moveData.data[1]), int.Parse(moveData.data[2])) );
	}
	
	private static IEnumerator Apply(GamePlayer p, int turns, int multiplier)
	{
		
		Debug.Log("Berserker.Apply");
		queue = new Berserker(turns, multiplier);

		var randDolly = Random.Range(0f,1f);
		var isCloseUp = false;
		// There is a 40% chance of a close-up camera, and the first Berserker always gets one.
		if (randDolly < 0.4f || count == 0)
		{
			p.character.EnablePersonalCamera();
			isCloseUp = true;
		}
		count++;
		p.character.face.QueueExpression(EyeType.SCRUNCH, MouthType.WIDE);
		Debug.Log("____berserker anim start");
		yield return JobManager.instance.StartCoroutine( p.character.DoBerserker() );
		Debug.Log("____berserker anim finish");
		
		if (isCloseUp)
		{
			var rnd = Random.Range(0f,1f);
			// A further 20% chance of a left-right glance before finishing.
			if (rnd < 0.2f)
			{
				Debug.Log("____berserker do extra face");
				p.character.face.ChangeEyes(EyeType.LOOK_LEFT);
				p.character.face.ChangeMouth(MouthType.GRITTED);
				yield return new WaitForSeconds(0.4f);
				p.character.face.ChangeEyes(EyeType.LOOK_RIGHT);
				p.character.face.ChangeMouth(MouthType.GRITTED);
				yield return new WaitForSeconds(0.2f);
			}
			
			yield return new WaitForSeconds(0.3f);
		}
		
		Clean();
        
        Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	public static void ShowEffect(BMonkey character)
	{
		int qual = BMQualityManager.LevelFromQuality( BMQualityManager.GetLevel() );
		GameObject berserkerEffectPrefab;
		if (qual < 2)
		{
			berserkerEffectPrefab = BonusManager.GetInstance().berserkerEffectLo;
		}
		else
		{
			berserkerEffectPrefab = BonusManager.GetInstance().berserkerEffect;
		}
		var berserkerEffect = Object.Instantiate(berserkerEffectPrefab) as GameObject;
		// Sets the effect's pitch to the character's audioPitch.
		berserkerEffect.audio.pitch = character.audioPitch;
      	berserkerEffect.transform.position = character.transform.position;

		// Checked before AddBonus: only a player without Berserker gets the shader refresh and the
		// 2 s white-to-red fade.
		if (!character.gamePlayer.HasBonus(BonusType.BERSERKER))
		{
      		character.gamePlayer.AddBonus(queue);
			character.RefreshShaders();
      		// Fade material
			character.OnUpdateMatColour(Color.white);
			iTween.ValueTo(character.gameObject, iTween.Hash("time", 2.0f, "from", Color.white, "to", Color.red, "onupdate", "OnUpdateMatColour"));
  		}
		else
		{
      		character.gamePlayer.AddBonus(queue);
		}
	}
	
	private static void Clean()
	{
		queue = null;
	}
}
