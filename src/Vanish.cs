/*
 * Applies the vanish turn bonus. Apply stores the player and a new Vanish for the given number of
 * turns in static fields, plays the vanish animation, waits 1.4 seconds, clears the fields and
 * posts OnActionComplete. ShowEffect is called by other code while those fields are set: it plays
 * the sound, adds the queued bonus and spawns the effect. Local use takes TURNS (3), and server
 * moves give the count in data[1].
 */
using UnityEngine;
using System.Collections;

public class Vanish : TurnBonus {
	
	public const string shader ="Mobile/Particles/Additive";
	
	public static int TURNS = 3;
	
	private static GamePlayer targetPlayer;
	
	private static Vanish queue;
	
	public Vanish(int turns) : base(turns) {
        type = BonusType.VANISH;
        nameCode = "Vanish";
    }
	
	public static void ApplyLocal(GamePlayer p) {
		JobManager.instance.StartCoroutine(Apply(p, TURNS));
	}
	
	public static void ApplyFromServer(GamePlayer p, ServerMoveData moveData) {
		JobManager.instance.StartCoroutine(Apply(p, int.Parse(moveData.data[1])));
	}
	
	private static IEnumerator Apply(GamePlayer p, int turns){
		targetPlayer = p;
		queue = new Vanish(turns);
		
		// The personal camera switches only when the player isn't already vanished, so reapplying
		// keeps the current view.
		if(!p.HasBonus(BonusType.VANISH)) {
			p.character.EnablePersonalCamera();
		}
		
		p.character.face.QueueExpression(EyeType.SCRUNCH, MouthType.GRIN);
		
		yield return JobManager.instance.StartCoroutine(p.character.DoVanish());	
		yield return new WaitForSeconds(1.4f);
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	public static void ShowEffect(BMonkey character){
		
        targetPlayer.character.soundManager.PlayClip(BonusManager.GetInstance().vanishSound);
		// The bonus is added here rather than in Apply, so it only takes effect if ShowEffect runs
		// before Clean nulls queue.
		targetPlayer.AddBonus(queue);
		
		int currentLevel = BMQualityManager.GetLevel();
		int level = BMQualityManager.LevelFromQuality(currentLevel);
		
		GameObject vanishEffectTemp;
		// Quality levels below 2 use the low-detail prefab.
		if (level < 2) {
       		vanishEffectTemp = BonusManager.GetInstance().vanishEffectLo;
		} else {
			vanishEffectTemp = BonusManager.GetInstance().vanishEffect;
		}
		GameObject vanishEffectObj = Object.Instantiate(vanishEffectTemp) as GameObject; 
		vanishEffectObj.transform.position = character.transform.position;
		
	}
	
	private static void Clean(){
		targetPlayer = null;
		queue = null;
	}
	

}
