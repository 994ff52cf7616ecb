/*
 * Runs the smackdown special bonus. ApplyLocal picks a random opponent that hasn't vanished and a
 * free tile next to the striker, while ApplyFromServer reads the same choices from move data; with
 * no target, both start Pass instead of Apply. Apply stores the striker, target and damage in
 * static fields, moves the striker and plays its smackdown animation. ShowBuildEffect and
 * ShowStrikeEffects are called by other code and rely on those fields being set. Clean clears the
 * fields before OnActionComplete is posted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Smackdown : Bonus {
	
	private const int DAMAGE = 45;
	
	private static GamePlayer striker = null;
	private static GamePlayer strikeTargetPlayer;
	private static int strikeDamage;
	
	private static GameObject smackdownBuild;

    public Smackdown()
    {
        type = BonusType.SPECIAL;
    }

	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers, Arena arena) {
		// This removes the striker from the caller's own list, not from a copy, so the striker
		// can't be picked as the target.
		allPlayers.Remove(p);
		// Walks backwards so that RemoveAt doesn't shift the indexes still to be checked; vanished
		// players are excluded as targets.
		for(int i = allPlayers.Count; i>0; i--){
			GamePlayer player = allPlayers[i-1];	
			if(player.HasBonus(BonusType.VANISH)){
				allPlayers.RemoveAt(i-1);
			}
		}
		int numPlayers = allPlayers.Count;
		
		if(numPlayers > 0){
			int randPlayer = Random.Range(0, numPlayers);
			GamePlayer targetPlayer = allPlayers[randPlayer];
			
			Vector2 emptyPos = new Vector2(p.x,p.y);	
			List<Vector2> freeSpaces = new List<Vector2>();
					
			// Scans the 3x3 block around the striker, including its own tile; row 0 is excluded by
			// yCounter>=1.
			for(int xCounter=p.x-1; xCounter<=p.x+1; xCounter++){
				for(int yCounter=p.y-1; yCounter<=p.y+1; yCounter++){
					if(xCounter>=0 && xCounter<arena.boardWidth && yCounter>=1 && yCounter<arena.boardHeight){
						bool isNotPlayerAtSpot = true;
						// A tile is marked taken if any remaining opponent stands on it.
						for(int i = 0; i<numPlayers; i++){
							GamePlayer p2 = allPlayers[i];
							if(p2==p){
								isNotPlayerAtSpot = false;
							}
							if(p2.x==xCounter && p2.y==yCounter){
								isNotPlayerAtSpot = false;
							}
						}
						if(isNotPlayerAtSpot){
							freeSpaces.Add(new Vector2(xCounter, yCounter));
						}
					}
				}
			}
			int moveSpaces = freeSpaces.Count;
			// The striker's own tile is normally a candidate, since p is no longer in the list.
			// With no free tile, emptyPos stays at the striker's tile.
			if(freeSpaces.Count>0){
				//pick one of the move spaces 
				int randSpace = Random.Range(0, moveSpaces);
				emptyPos = freeSpaces[randSpace];
			}
			
			// Damage is 45 times the striker's multiplier; for example, a multiplier of 2 gives
			// 90.
			JobManager.instance.StartCoroutine(Smackdown.Apply(
				p, 
				targetPlayer, 
				(int)emptyPos.x,
				(int)emptyPos.y,
				DAMAGE * p.GetDamageMultiplier()
			));
		}
		else{
			// Reached when no opponents remain after filtering, for example when every opponent
			// has vanished.
			JobManager.instance.StartCoroutine(Smackdown.Pass(p));
		}
	}
	
	/// <summary>
	/// data[1] holds the target's playerId, and -1 means pass. data[2] and data[3] give the landing
	/// tile, and data[4] the damage. If no playerId matches, the turn passes too.
	/// </summary>
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, ServerMoveData moveData) {
		// int.Parse throws if the field is not a number.
		int targetId = int.Parse(moveData.data[1]);
		
		if(targetId!=-1){
			int numPlayers = allPlayers.Count;
			for(int i = 0; i<numPlayers; i++){
				GamePlayer targetPlayer = allPlayers[i];
				
				if(targetPlayer.playerId==targetId){
					JobManager.instance.StartCoroutine(Smackdown.Apply(
						p, 
						targetPlayer, 
						int.Parse(moveData.data[2]),
						int.Parse(moveData.data[3]),
						int.Parse(moveData.data[4])
					));
					return;
				}
			}
			JobManager.instance.StartCoroutine(Smackdown.Pass(p));
		}
		else{
			JobManager.instance.StartCoroutine(Smackdown.Pass(p));
		}
	}
	
	/// <summary>
	/// Waits for the pass animation, then clears the shared state and signals that the action is
	/// complete.
	/// </summary>
	private static IEnumerator Pass(GamePlayer p){
		yield return JobManager.instance.StartCoroutine(p.character.Pass());
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);	
	}
	
	private static IEnumerator Apply(GamePlayer player, GamePlayer targetPlayer, int xPos, int yPos, int damage){
		
		BonusManager.GetInstance().UpdateBonusLabel("SMACKDOWN");

		// ShowStrikeEffects and ShowStrikeEffect read these statics later, so a second Apply
		// before Clean would overwrite them.
		striker = player;
		strikeDamage = damage;
		strikeTargetPlayer = targetPlayer;
		
		striker.character.EnablePersonalCamera();
		
		striker.character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
		
		targetPlayer.character.soundManager.PlayClip(BonusManager.GetInstance().smackdownSound);
		
		// The striker lands on the chosen tile while the smackdown plays.
		player.x = xPos;
		player.y = yPos;
		// Tile x maps to world x and tile y to world z, and the character's height is kept; the
		// move tweens over 0.8 seconds.
		Vector2 tilePos = Arena.GetInstance().GetTilePosition(xPos, yPos);
		iTween.MoveTo(player.character.gameObject, new Vector3(tilePos.x, player.character.transform.position.y, tilePos.y), 0.8f);
		
		// Apply posts no completion; OnStrikesComplete does that after the strike job.
		yield return JobManager.instance.StartCoroutine(player.character.DoSmackdown());
		
		striker.character.face.ResetLook();
	}
	
	public static void ShowBuildEffect(BMonkey character, Transform leftHand){
		
		// Quality levels below 2 use the low-detail prefab.
		int level = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		
		GameObject buildEffectObjTemp;
		if (level < 2) {
			buildEffectObjTemp = BonusManager.GetInstance().smackdownBuildEffectLo;
		} else {
			buildEffectObjTemp = BonusManager.GetInstance().smackdownBuildEffect;
		}
		
		// The effect is parented to the left hand, and the prefab's world position and rotation
		// are reused as local offsets. It is kept in smackdownBuild so ShowStrikeEffects can
		// destroy it.
		smackdownBuild = Object.Instantiate(buildEffectObjTemp) as GameObject; 
        smackdownBuild.transform.parent = leftHand;
		smackdownBuild.transform.localPosition = buildEffectObjTemp.transform.position;
		smackdownBuild.transform.localRotation = buildEffectObjTemp.transform.rotation;
		
		// Grows to three times its scale over 0.6 seconds.
		iTween.ScaleBy(smackdownBuild, Vector3.one*3, 0.6f);
	}
	
	public static void ChangeCamera(){
		Debug.Log("ChangeCamera");
	}
	
	public static void ShowStrikeEffects(){
		
		// Removes the charge effect that ShowBuildEffect created.
		Object.Destroy(smackdownBuild);
		
		strikeTargetPlayer.character.EnablePersonalCamera();

		int level = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		
		GameObject strikeEffectTemp;
		if (level < 2) {
			strikeEffectTemp = BonusManager.GetInstance().smackdownStrikeEffectLo;
		} else {
			strikeEffectTemp = BonusManager.GetInstance().smackdownStrikeEffect;
		}
		
		GameObject smackdownStrikeObj = Object.Instantiate(strikeEffectTemp) as GameObject; 
		// Places the hit effect 0.4 units in front of the target.
		smackdownStrikeObj.transform.position = strikeTargetPlayer.character.transform.position + (strikeTargetPlayer.character.transform.forward*0.4f);
				
		// When every job finishes, OnStrikesComplete clears the state and posts OnActionComplete.
		JobCollection jobList = new JobCollection();
		jobList.allJobsComplete += OnStrikesComplete;

        Job job1 = Job.make(ShowStrikeEffect(strikeTargetPlayer, strikeDamage));
        jobList.AddJob(job1);
	}
	
	static void OnStrikesComplete(){
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	private static IEnumerator ShowStrikeEffect(GamePlayer p, int damage){

		Debug.Log("ShowStrikeEffect - p.name:" + p.username);
		
		// RemoveHealth reports whether the target died. It reads striker, so Clean must not run
		// before this point.
		bool isDead = p.RemoveHealth(damage, striker.playerId);

		yield return JobManager.instance.StartCoroutine(p.character.Knockback(!isDead));
		
		// Only a surviving target runs Getup; a dead one stays down after the knockback.
		if(!isDead){
			yield return JobManager.instance.StartCoroutine(p.character.Getup());
		}
	}
	
	/// <summary>
	/// Only nulls the references; the build effect is destroyed in ShowStrikeEffects.
	/// </summary>
	private static void Clean(){
		striker = null;
		strikeTargetPlayer = null;
		smackdownBuild = null;
	}

}
