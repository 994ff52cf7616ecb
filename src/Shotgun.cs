/*
 * Runs the shotgun bonus: the caster fires along its row and column in the order +x, +y, -x, -y,
 * skipping any direction where it stands at the board edge. Apply keeps the caster, arena,
 * targets, damage and current direction in static fields that ApplyShot, CheckPlayerHit and
 * ShowHit read. For each direction, Apply turns the caster and starts ApplyShot, which walks the
 * line tile by tile and queues a hit job for each unshielded target until a shield stops it. Apply
 * then waits for the fire animation. After the last shot it ends shields, holsters, restores
 * tiles, calls Clean and posts OnActionComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shotgun : Bonus {
   private const int DAMAGE = 40;

	private static GamePlayer strikePlayer;
	/// <summary>
	/// Holds the caller's list itself, not a copy, so the Clear in Clean empties the list that was
	/// passed in.
	/// </summary>
	private static List<GamePlayer> strikePlayers;
	private static List<GamePlayer> shieldedPlayers;
	private static int strikeDamage;
	private static List<Tile> highlightedTiles;
	/// <summary>
	/// Counts hits from the most recent shot only; it is reset at the start of each ApplyShot.
	/// </summary>
	private static int rowHitCount;
	private static Vector2 currentFireDir;
   private static bool isAnyDead;
	
	public Shotgun(){
		type = BonusType.SHOTGUN;
	}

	private static Arena strikeArena = null;
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers, Arena arena){
		allPlayers.Remove(p);
		// Local damage is the base 40 times the caster's multiplier, so a multiplier of 2 gives
		// 80; server moves instead carry the final damage in data slot 1.
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, DAMAGE*p.GetDamageMultiplier()));
	}
	
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, ServerMoveData moveData){
		allPlayers.Remove(p);
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, int.Parse(moveData.data[1])));
	}

	static IEnumerator Apply(GamePlayer player, List<GamePlayer> otherPlayers, Arena arena, int damage){
		strikeArena = arena;
		strikePlayer = player;
		strikePlayers = otherPlayers;
		strikeDamage = damage;

		Queue<Vector3> targetDirections = new Queue<Vector3>();
		Queue<Vector2> fireDirections = new Queue<Vector2>();

		// Each open direction adds a facing angle and a matching step vector. The two queues stay
		// aligned because they are always filled and emptied together.
		if (strikePlayer.x != arena.boardWidth-1){
			targetDirections.Enqueue(new Vector3(0f, -90f, 0f));
			fireDirections.Enqueue(new Vector2(1f, 0f));
		}
		if (strikePlayer.y != arena.boardHeight-1){
			targetDirections.Enqueue(new Vector3(0f, 00f, 0f));
			fireDirections.Enqueue(new Vector2(0f, 1f));
		}
		if (strikePlayer.x > 0){
			targetDirections.Enqueue(new Vector3(0f, 90f, 0f));
			fireDirections.Enqueue(new Vector2(-1f, 0f ));
		}
		// Row 0 is outside the lit and scanned rows, so firing toward -y needs y above 1.
		if (strikePlayer.y > 1){
			targetDirections.Enqueue(new Vector3(0f, 180f, 0f));
			fireDirections.Enqueue(new Vector2(0f, -1f ));
		}
		
		highlightedTiles = new List<Tile>();
		for (int i=0;i<arena.boardWidth;i++){
			for (int j=1;j<arena.boardHeight;j++){
				if (i == strikePlayer.x || j == strikePlayer.y){
					Tile tile = arena.tiles[i,j];
					tile.Highlight(TileSideType.RED);
					highlightedTiles.Add(tile);
				}
			}
		}

		shieldedPlayers = new List<GamePlayer>();
		foreach(GamePlayer p in strikePlayers) {
			if (p.HasValidShield()){
				// Only shielded players on the caster's row or column brace. They are kept in
				// shieldedPlayers so their shields can be ended after the last shot.
				if (p.x == strikePlayer.x || p.y == strikePlayer.y){
					p.character.transform.LookAt(strikePlayer.character.transform);
					p.character.DoShieldProtect();
					shieldedPlayers.Add(p);
				}
			}
		}
		
		player.character.ChangeExpression(EyeType.LOOK_RIGHT, MouthType.WRY);
		player.character.face.QueueExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);

		Vector3 firstDir = targetDirections.Peek();
		// Turn time grows with the angle at 0.25 s per 90 degrees, so turning from 0 to 180 takes
		// 0.5 s. Gaps over 182 degrees are cut by 180, so a gap of 270 counts as 90, or 0.25 s.
		float diff = firstDir.y-strikePlayer.character.transform.rotation.eulerAngles.y;
		if (diff < 0){
			diff = -diff;
		}
		if (diff > 182){
			diff-=180f;
		}
		float rotTime = diff/90f*.25f;
		// The first turn runs during the draw animation, so the first shot needs no separate
		// rotation.
		iTween.RotateTo(strikePlayer.character.gameObject, iTween.Hash("rotation", firstDir, "time", rotTime, "easetype", iTween.EaseType.linear));
		
   
      yield return JobManager.instance.StartCoroutine(player.character.DoShotgun());

		int count = 0;
		while(targetDirections.Count > 0){
			
			strikePlayer.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);

			Vector3 nextDirection = targetDirections.Dequeue();
			currentFireDir = fireDirections.Dequeue();

			// For later shots, reload and rotation run at the same time, and both must finish
			// before firing.
			if (count > 0){
				PrepShot();
				Coroutine async = JobManager.instance.StartCoroutine(player.character.DoShotgunReload());
				yield return JobManager.instance.StartCoroutine(RotatePlayer(nextDirection));
				yield return async;
			}
			// Unity runs a started coroutine up to its first yield at once, so ApplyShot's tile
			// scan has already set rowHitCount when the fire animation picks its speed: 0.3 after
			// any hit, otherwise 1.
			JobManager.instance.StartCoroutine(ApplyShot());
			yield return JobManager.instance.StartCoroutine(player.character.DoShotgunFire(rowHitCount > 0 ? .3f : 1f));

			strikePlayer.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
			count++;
		}

      foreach (GamePlayer opp in shieldedPlayers){
         JobManager.instance.StartCoroutine(opp.character.EndShield());
      }

      yield return JobManager.instance.StartCoroutine(player.character.DoShotgunHolster());

		foreach (Tile t in highlightedTiles){
			t.RestorePreviousHighlight();
		}
		
		yield return new WaitForSeconds(.2f);
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	static IEnumerator RotatePlayer(Vector3 nextDirection){
		float diff;
		if (nextDirection.y > strikePlayer.character.transform.rotation.eulerAngles.y){
			diff = nextDirection.y-strikePlayer.character.transform.rotation.eulerAngles.y;
		} else {
			diff = strikePlayer.character.transform.rotation.eulerAngles.y-nextDirection.y;
		}
		if (diff > 182){
			diff-=180f;
		}
		// Here a turn takes 0.3 s per 90 degrees, so 0 to 90 takes 0.3 s. The wait makes the
		// caller hold until the turn is done.
		float rotTime = diff/90f*.3f;
		iTween.RotateTo(strikePlayer.character.gameObject, iTween.Hash("rotation", nextDirection, "time", rotTime, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(rotTime);
	}

   public static void PrepShot(){
      strikePlayer.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
   }

   public static IEnumerator ApplyShot(){

      strikePlayer.character.ChangeExpression(EyeType.SCRUNCH, MouthType.WIDE);

      strikePlayer.character.itemManager.shotgun.SendMessage("Fire");

		int pX = strikePlayer.x; 
      int pY = strikePlayer.y;
      // The scan starts on the tile next to the caster, one step in the fire direction.
      int iX = pX+(int)currentFireDir.x; 
      int iY = pY+(int)currentFireDir.y;

		int len = strikePlayers.Count;
		int beenBlocked = 0;
		JobCollection jC = new JobCollection();
		// A new collection is made for each shot, and OnStrikesComplete runs when its hit jobs
		// have all finished.
		jC.allJobsComplete += OnStrikesComplete;
		rowHitCount = 0;

      List<Vector3> posList = new List<Vector3>();

      isAnyDead = false;

      if (currentFireDir.x == 1 && currentFireDir.y == 0) {
  			// Each branch walks one direction to the board edge and checks every opponent at each
  			// tile. A result of 1 (a shield) breaks out and stops the walk, so players behind a
  			// shield are spared. Results 2 and 3 are hits: they are counted and their positions
  			// kept for the camera.
  			while (iX < strikeArena.boardWidth && beenBlocked != 1) {
  				for (int j=0;j<len;j++) {
  					GamePlayer checkPlayer = strikePlayers[j];
  					
  					beenBlocked = CheckPlayerHit(jC, iX, iY, checkPlayer);
  					if (beenBlocked == 1){
  						break;
  					} else if (beenBlocked >= 2){
  						if (beenBlocked == 3){
  							isAnyDead = true;
  						}
                posList.Add(checkPlayer.character.transform.position);
  						rowHitCount++;
  					}
  				}
  				iX++;
  			};
  		} else if (currentFireDir.x == 0 && currentFireDir.y == 1) {
  			while (iY < strikeArena.boardHeight && beenBlocked != 1) {
  				for (int j=0;j<len;j++) {
  					GamePlayer checkPlayer = strikePlayers[j];
  					
  					beenBlocked = CheckPlayerHit(jC, iX, iY, checkPlayer);
  					if (beenBlocked == 1){
  						break;
  					} else if (beenBlocked >= 2){
  						if (beenBlocked == 3){
  							isAnyDead = true;
  						}
                posList.Add(checkPlayer.character.transform.position);
  						rowHitCount++;
  					}
  				}
  				iY++;
  			};
  		} else if (currentFireDir.x == -1 && currentFireDir.y == 0) {
  			while (iX >= 0 && beenBlocked != 1) {
  				for (int j=0;j<len;j++) {
  					GamePlayer checkPlayer = strikePlayers[j];
  					
  					beenBlocked = CheckPlayerHit(jC, iX, iY, checkPlayer);
  					if (beenBlocked == 1){
  						break;
  					} else if (beenBlocked >= 2){
  						if (beenBlocked == 3){
  							isAnyDead = true;
  						}
                posList.Add(checkPlayer.character.transform.position);
  						rowHitCount++;
  					}
  				}
  				iX--;
  			};
  		} else if (currentFireDir.x == 0 && currentFireDir.y == -1) {
  			// The walk toward -y stops at row 1, matching the unused row 0.
  			while (iY >= 1 && beenBlocked != 1) {
  				for (int j=0;j<len;j++) {
  					GamePlayer checkPlayer = strikePlayers[j];
  					
  					beenBlocked = CheckPlayerHit(jC, iX, iY, checkPlayer);
  					if (beenBlocked == 1){
  						break;
  					} else if (beenBlocked >= 2){
  						if (beenBlocked == 3){
  							isAnyDead = true;
  						}
                posList.Add(checkPlayer.character.transform.position);
  						rowHitCount++;
  					}
  				}
  				iY--;
  			};
  		}
		
		// Camera work happens only when the shot flagged a dead player. With two or more hits, it
		// also waits 0.3 s, places the roaming camera 2 units to the side of the caster at height
		// 2, and aims it at the average hit position at height 1. posList then has at least two
		// entries, so the average never divides by zero.
		if (rowHitCount > 0){
         Debug.Log("EnablePersonalCamera - t:" + Time.realtimeSinceStartup);
         if (isAnyDead) {
   			strikePlayer.character.EnablePersonalCamera();
         }
			if (rowHitCount >= 2){
            if (isAnyDead) {
   				yield return new WaitForSeconds(.3f);
            }
            if (isAnyDead) {

   				CameraManager.GetInstance().ChangeToRoaming();

   				CameraManager.GetInstance().roamingCam.GetComponent<PersonalCamera>().Reset();

   				Vector3 pos = strikePlayer.character.transform.position;
   				pos.y = 2f;
   				if (currentFireDir.x == 0){
   					pos.x+=2;
   				} else {
   					pos.z+=2;
   				}

   				CameraManager.GetInstance().roamingCam.transform.localPosition = pos;

   				Vector3 average = Vector3.zero;
   				for (int i= 0; i < posList.Count; i++) {
   					average+=posList[i];
   				}
   				average /= posList.Count;
   				average.y = 1f;
   				CameraManager.GetInstance().roamingCam.transform.LookAt(average);
            }
			}
		}

      yield return null;
   }
	
	static void OnStrikesComplete(){
      Debug.Log("OnStrikesComplete()");
		// Returns to the main camera and sets the caster's current animation back to speed 1,
		// undoing the freeze that ShowHit applies on a kill.
		CameraManager.GetInstance().EnableMainCamera();
      if (strikePlayer != null) {
         Debug.Log("___strikePlayer:" + strikePlayer);
         Debug.Log("___strikePlayer.character:" + strikePlayer.character);
         Debug.Log("___strikePlayer.character.animManager:" + strikePlayer.character.animManager);
         Debug.Log("___strikePlayer.character.animManager.currentAnim:" + strikePlayer.character.animManager.currentAnim);
         Debug.Log("___strikePlayer.character.animation[]:" + strikePlayer.character.animation[strikePlayer.character.animManager.currentAnim]);
		   strikePlayer.character.animation[strikePlayer.character.animManager.currentAnim].speed = 1;
      }
	}

	static int CheckPlayerHit(JobCollection jC, int cX, int cY, GamePlayer checkPlayer){
		// Returns 0 when the player is not on this tile, 1 when a shield blocks, 2 for a hit and 3
		// for a hit on a player whose health already reads zero or less. Only hits queue a ShowHit
		// job.
		if (checkPlayer.x == cX && checkPlayer.y == cY) {
			if (!checkPlayer.HasValidShield()){
				Job aJob = Job.make(ShowHit(checkPlayer));
				jC.AddJob(aJob);
				return checkPlayer.health <= 0 ? 3 : 2;
			} else {
				checkPlayer.ShowBlock();
				JobManager.instance.StartCoroutine(checkPlayer.character.DoShieldImpact());
            return 1;
			}
      } else {
         return 0;
      }
	}

	static IEnumerator ShowHit(GamePlayer p){
      // When the shot flagged a death, the caster's time scale drops to 0.3 for 0.3 seconds before
      // the damage lands.
      if (isAnyDead) {
			strikePlayer.character.UpdateTimeScale(.3f);
			yield return new WaitForSeconds(.3f);
			strikePlayer.character.UpdateTimeScale(1f);
      }
		bool isDead = p.RemoveHealth(strikeDamage, strikePlayer.playerId);
      if (isDead) {
            Debug.Log("---strikePlayer.character.animManager.currentAnim:" + strikePlayer.character.animManager.currentAnim);
		   // A kill freezes the caster's current animation until OnStrikesComplete restores its
		   // speed.
		   strikePlayer.character.animation[strikePlayer.character.animManager.currentAnim].speed = 0;
      }

		yield return JobManager.instance.StartCoroutine(p.character.Knockback(false, strikePlayer.character.transform, true, rowHitCount < 2));

		if (!isDead){
			yield return JobManager.instance.StartCoroutine(p.character.Getup());
		}
	}
	
	/// <summary>
	/// Apply has already restored the tiles, so the list is only emptied here.
	/// </summary>
	static void Clean(){
		strikeArena = null;
		strikePlayer = null;
		strikePlayers.Clear();
		shieldedPlayers.Clear();
		highlightedTiles.Clear();
	}
}
