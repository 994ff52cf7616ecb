/*
 * Runs the shockwave bonus: it collects every opponent inside a square range around the caster,
 * lights the tiles in that range red and plays the caster's shockwave animation. Apply stores the
 * caster, the targets and the damage settings in static fields, and the public static effect
 * methods read them, so those methods work only after Apply has started and before Clean runs.
 * ShowStrikeEffects queues one damage job per target, and once all of them finish,
 * OnStrikesComplete restores the tiles and posts OnActionComplete. When nobody is in range, Apply
 * does this itself after the animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shockwave : Bonus {
	private const int START_DAMAGE = 40;
	private const int DECREMENT = 10;
	private const int RANGE = 3;
	
	private static List<GamePlayer> strikePlayers;
	private static int strikeRange;
	private static int strikeStartDamage;
	private static int strikeMultiplier;
	private static int strikeDecrement;
	
	private static GameObject shockwaveBuild;
	private static List<Tile> highlightedTiles;
	private static int strikeCount;

	public Shockwave(){
		type = BonusType.SHOCKWAVE;
	}

	private static GamePlayer striker = null;
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers, Arena arena){
		// Takes the caster out of the caller's own list, so the list passed in is changed and the
		// caster can never count as a target.
		allPlayers.Remove(p);
		
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, RANGE, START_DAMAGE, p.GetDamageMultiplier(), DECREMENT));
	}
	
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, ServerMoveData moveData){
		allPlayers.Remove(p);
		
		// Server moves carry range, start damage, multiplier and decrement as text in data slots 1
		// to 4, in the order Apply takes them; int.Parse throws if a slot is not a number.
		JobManager.instance.StartCoroutine(
			Apply(p, allPlayers, arena,
			int.Parse(moveData.data[1]),
			int.Parse(moveData.data[2]),
			int.Parse(moveData.data[3]),
			int.Parse(moveData.data[4])
		));
	}

	private static IEnumerator Apply(GamePlayer player, List<GamePlayer> otherPlayers, Arena arena, int range, int startDamage, int multiplier, int decrement){
		striker = player;
		strikeRange = range;
		strikeStartDamage = startDamage;
		strikeMultiplier = multiplier;
		strikeDecrement = decrement;
		

		strikePlayers = new List<GamePlayer>();
		strikeCount = 0;
		
		foreach(GamePlayer p in otherPlayers) {
			int xD = p.x-player.x;
			int yD = p.y-player.y;
			
			// Distance is the larger of the two axis gaps, so the range is a square: with range 3,
			// a target 3 across and 2 up is hit, but one 4 across is not.
			int dist = Mathf.Max(Mathf.Abs(xD), Mathf.Abs(yD));
			
			if (dist <= strikeRange){
				strikePlayers.Add(p);
			}
		}

		int keepStrikeCount = 0;
		keepStrikeCount = strikeCount = strikePlayers.Count;

		if (strikeCount > 0){
			player.character.EnablePersonalCamera();
		}

		highlightedTiles = new List<Tile>();
		for (int i=0;i<arena.boardWidth;i++){
			// Rows start at 1, so row 0 is never lit.
			for (int j=1;j<arena.boardHeight;j++){
				int xD = striker.x-i;
				int yD = striker.y-j;
				
				int dist = Mathf.Max(Mathf.Abs(xD), Mathf.Abs(yD));
				
				if (dist <= strikeRange){
					Tile tile = arena.tiles[i,j];
					tile.Highlight(TileSideType.RED);
					highlightedTiles.Add(tile);
				}
			}
		}

		player.character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
		player.character.face.QueueExpression(EyeType.SCRUNCH, MouthType.GRITTED);

		yield return JobManager.instance.StartCoroutine(player.character.DoShockwave());
		// With no targets there are no strike jobs to trigger OnStrikesComplete, so cleanup and
		// the completion message happen here instead.
		if (keepStrikeCount == 0){
			Clean();
			Messenger.postMessage(GameMessageType.OnActionComplete);
		}
		player.character.face.ResetLook();
	}

	public static void ShowBuildEffect(BMonkey character, Transform hand){
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject shockwaveBuildPrefab;
		if (qual < 2){
			shockwaveBuildPrefab = BonusManager.GetInstance().shockwaveBuildEffectLo;
		} else {
			shockwaveBuildPrefab = BonusManager.GetInstance().shockwaveBuildEffect;
		}
		
		shockwaveBuild = Object.Instantiate(shockwaveBuildPrefab) as GameObject;
		shockwaveBuild.transform.parent = hand;
		shockwaveBuild.transform.localPosition = shockwaveBuildPrefab.transform.position;
		shockwaveBuild.transform.localRotation = shockwaveBuildPrefab.transform.rotation;
		iTween.ScaleBy(shockwaveBuild, Vector3.one*3f, .6f);

		// Shielded targets turn toward the caster and raise their shield while the charge builds;
		// ShowStrikeEffect later spares them any damage.
		foreach(GamePlayer opp in strikePlayers) {
			if (opp.HasValidShield()){
				opp.character.transform.LookAt(striker.character.transform);
				opp.character.DoShieldProtect();
			}
		}
	}

	public static void ChangeCamera(){
		Debug.Log("ChangeCamera");
		// Moves the roaming camera only when someone is in range: it goes to a fixed offset from
		// the caster, aims at the caster and starts a slow orbit.
		if (strikePlayers.Count > 0){
			Camera roamCam = CameraManager.GetInstance().roamingCam;
			roamCam.GetComponent<PersonalCamera>().character = striker.character.transform;
			roamCam.transform.position = striker.character.transform.position + new Vector3(-5f,3f, 4f);
			roamCam.transform.rotation = Quaternion.identity;
			roamCam.transform.LookAt(striker.character.transform);
			CameraManager.GetInstance().ChangeToRoaming();
			roamCam.GetComponent<PersonalCamera>().RotateAroundPlayerBy(.03f, Vector3.up);
		};
	}

	public static void ShowStrikeEffects(){
		Object.Destroy(shockwaveBuild);
		int qual = BMQualityManager.LevelFromQuality(BMQualityManager.GetLevel());
		GameObject shockwaveStrikePrefab;
		if (qual < 2){
			shockwaveStrikePrefab = BonusManager.GetInstance().shockwaveStrikeEffectLo;
		} else {
			shockwaveStrikePrefab = BonusManager.GetInstance().shockwaveStrikeEffect;
		}
		GameObject shockwaveStrike = Object.Instantiate(shockwaveStrikePrefab) as GameObject;
		shockwaveStrike.transform.position = striker.character.transform.position + striker.character.transform.forward*.4f;

		JobCollection jC = new JobCollection();
		// When every per-target job is done, OnStrikesComplete cleans up and ends the action.
		jC.allJobsComplete += OnStrikesComplete;

		int sX = striker.x;
		int sY = striker.y;
		
		foreach(GamePlayer opp in strikePlayers) {
			int xD = opp.x-sX;
			int yD = opp.y-sY;
			
			int dist = Mathf.Max(Mathf.Abs(xD), Mathf.Abs(yD));
			// Damage falls off linearly past the first ring. With defaults (40 start, 10
			// decrement) and multiplier 1: distance 1 gives 40, 2 gives 30, 3 gives 20. A multiplier
			// of 2 doubles each.
			int dam = strikeStartDamage*strikeMultiplier-strikeDecrement*strikeMultiplier*(dist-1);
			Job aJob = Job.make(ShowStrikeEffect(opp, dam));
			jC.AddJob(aJob);
		}
	}

	static void OnStrikesComplete(){
		Clean();
		Messenger.postMessage(GameMessageType.OnActionComplete);
	}
	
	static IEnumerator ShowStrikeEffect(GamePlayer p, int damage){
      if (p.HasValidShield()) {
         p.ShowBlock();
         yield return JobManager.instance.StartCoroutine(p.character.DoShieldImpact());
			yield return new WaitForSeconds(.5f);
         yield return JobManager.instance.StartCoroutine(p.character.EndShield());
      } else {
			bool isDead = p.RemoveHealth(damage, striker.playerId);
			// A hit of 20 or less that does not kill only makes the target stumble. With the
			// defaults and multiplier 1, that is a target at distance 3, while distances 1 and 2
			// cause knockback. A killed target is knocked back and does not get up.
			if (damage <= 20 && !isDead) {
            yield return JobManager.instance.StartCoroutine(p.character.Stumble());
			} else {
            yield return JobManager.instance.StartCoroutine(p.character.Knockback(!isDead));
            if (!isDead){
               yield return JobManager.instance.StartCoroutine(p.character.Getup());
            }
         }
		}
	}
	
	/// <summary>
	/// Resets the shared state and puts each red tile back to its previous highlight, so the next
	/// Apply starts fresh.
	/// </summary>
	static void Clean(){
		striker = null;
		shockwaveBuild = null;
		strikePlayers.Clear();
		foreach (Tile tile in highlightedTiles){
			tile.RestorePreviousHighlight();
		}
		highlightedTiles.Clear();
	}
}
