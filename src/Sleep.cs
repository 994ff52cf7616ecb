/*
 * Runs the sleep bonus: it picks a target, either at random locally or by id from the server, and
 * the caster plays a casting animation with an effect in each hand. Apply stores the target and
 * turn count in static fields that ApplyEffect reads, so ApplyEffect has to run while Apply is
 * still in progress. ApplyEffect gives the target a new Sleep bonus holding the effect object, and
 * RemoveEffect destroys that object. When no target can be found, the move becomes a pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sleep : TurnBonus {
   public const int TURNS = 2;
 
   static GamePlayer targetPlayer;
   static int queueTurns;
   /// <summary>
   /// The effect shown on the sleeper, or null when the target already had a sleep bonus and no new
   /// effect was made.
   /// </summary>
   public GameObject effect;
   static GameObject sleepBuild1;
   static GameObject sleepBuild2;
   
   public Sleep(int turns, GameObject effect) : base(turns) {
      this.effect = effect;
		type = BonusType.SLEEP;
	   nameCode = "Sleep";
   }
 
   public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers){
      allPlayers.Remove(p);
      
      // Walks backwards so that RemoveAt does not shift entries not yet visited; players with the
      // vanish bonus cannot be targeted.
      for(int i = allPlayers.Count; i > 0; i--) {
         GamePlayer opp = allPlayers[i-1];
         
         if (opp.HasBonus(BonusType.VANISH)){
            allPlayers.RemoveAt(i-1);
         }
      }
      
      int count = allPlayers.Count;
      if (count > 0){
         // The int overload of Random.Range excludes the upper bound, so each remaining player has
         // an equal chance.
         int target = Random.Range(0, count);
			JobManager.instance.StartCoroutine(Apply(p, allPlayers[target], TURNS));
      } else {
			JobManager.instance.StartCoroutine(Pass(p));
      }
   }
   
   public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, ServerMoveData moveData){
      
      int id = int.Parse(moveData.data[1]);
      // An id of -1 means no target was chosen, and the move becomes a pass; so does an id not
      // found in the list, such as one who just left.
      if (id != -1){
         for(int i = 0, max = allPlayers.Count; i < max; i++) {
            GamePlayer opp = allPlayers[i];
            if (opp.playerId == id){
            // The turn count comes from data slot 2.
            JobManager.instance.StartCoroutine(Apply(p, opp, int.Parse(moveData.data[2])));
               return;
            }
         }
         JobManager.instance.StartCoroutine(Pass(p));
      } else {
         JobManager.instance.StartCoroutine(Pass(p));
      }
   }
	
   /// <summary>
   /// A pass still posts OnActionComplete once its animation ends, so the turn moves on either way.
   /// </summary>
   static IEnumerator Pass(GamePlayer p){
		yield return JobManager.instance.StartCoroutine(p.character.Pass());
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
   
	static IEnumerator Apply(GamePlayer p, GamePlayer target, int turns){
      p.character.soundManager.PlayClip(BonusManager.GetInstance().sleepSound);

		p.character.EnablePersonalCamera();
		
      targetPlayer = target;
		queueTurns = turns;
      
      p.character.ChangeExpression(EyeType.CLOSED, MouthType.WRY);
      
      p.character.transform.LookAt(targetPlayer.character.transform);

		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject sleepBuildPrefab;
		if (qual < 2){
			sleepBuildPrefab = BonusManager.GetInstance().sleepBuildEffectLo;
		} else {
			sleepBuildPrefab = BonusManager.GetInstance().sleepBuildEffect;
		}
      sleepBuild1 = Object.Instantiate(sleepBuildPrefab) as GameObject;
      sleepBuild1.transform.parent = p.character.leftHand;
      sleepBuild1.transform.localPosition = sleepBuildPrefab.transform.position;
      sleepBuild1.transform.localRotation = sleepBuildPrefab.transform.rotation;
      
		sleepBuild2 = Object.Instantiate(sleepBuildPrefab) as GameObject;
      sleepBuild2.transform.parent = p.character.rightHand;
      sleepBuild2.transform.localPosition = sleepBuildPrefab.transform.position;
      sleepBuild2.transform.localRotation = sleepBuildPrefab.transform.rotation;
      

		yield return JobManager.instance.StartCoroutine(p.character.CastSleep());

      yield return new WaitForSeconds(1.3f);
      // The target is cleared only after the cast and the 1.3 s wait, so ApplyEffect must run
      // before this point or it finds no target.
      targetPlayer.character.CompleteSleepLoop();
      targetPlayer = null;
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
   
   public static void ApplyEffect(){
		targetPlayer.character.EnablePersonalCamera();
      GameObject sleepEffect = null;

      if (sleepBuild1 != null) {
         Object.Destroy(sleepBuild1);
      }
      if (sleepBuild2 != null) {
         Object.Destroy(sleepBuild2);
      }
      // A target that already has a sleep bonus gets no second effect, so the new bonus then holds
      // null.
      if (!targetPlayer.HasBonus(BonusType.SLEEP)){
		   
			int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
			GameObject sleepEffectPrefab;
			if (qual < 2){
				sleepEffectPrefab = BonusManager.GetInstance().sleepEffectLo;
			} else {
				sleepEffectPrefab = BonusManager.GetInstance().sleepEffect;
			}

         sleepEffect = Object.Instantiate(sleepEffectPrefab) as GameObject;
         sleepEffect.transform.parent = targetPlayer.character.spine.transform;
         sleepEffect.transform.localPosition = sleepEffectPrefab.transform.position;
         sleepEffect.transform.rotation = sleepEffectPrefab.transform.rotation;
      }
      targetPlayer.character.ChangeExpression(EyeType.CLOSED, MouthType.OH);
      targetPlayer.character.ReceiveSleep();
      // A new bonus is added for queueTurns turns whether or not an effect was made.
      targetPlayer.AddBonus(new Sleep(queueTurns, sleepEffect));
   }
   
   public static void RemoveEffect(Sleep bonus){
      Object.Destroy(bonus.effect);
   }
}
