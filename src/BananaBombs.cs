/*
 * Runs the Banana Bombs bonus, in which bananas fall down chosen board columns and hurt the
 * topmost player in each. ApplyLocal draws the columns at random, and ApplyFromServer reads the
 * columns and the damage from move data. Both start Apply, which stores the strike in static
 * fields, plays the summon animation and waits for impacts before posting OnActionComplete.
 * Activate drops the bombs and ShowImpact applies each hit, and both read that stored state, so
 * they work only while Apply is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BananaBombs : Bonus
{
	private const int DAMAGE = 40;
	/// <summary>
	/// How many 1 entries the column pool gets, which caps how many columns are hit.
	/// </summary>
	private const int NUMBER = 12;
	
	private static List<int> targetColumns = new List<int>();
	/// <summary>
	/// Count of impact coroutines still running; Apply polls it until it is back to zero.
	/// </summary>
	private static int hitCount = 0;
	private static List<GamePlayer> strikeAllPlayers;
	private static Arena strikeArena;
	private static int targetDamage;
	private static GamePlayer striker;
	
	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers, Arena arena)
	{
		// Takes the striker out of the caller's list, so HitLocalRow can never return them.
		allPlayers.Remove(p);
		
		List<int> poolColumns = new List<int>();
        
        // The pool has boardWidth - 1 entries, and the first NUMBER of them are 1: width 20 gives
        // 12 ones and 7 zeros, while width 8 gives seven ones.
        for(int i = 0; i < arena.boardWidth - 1; i++){
	        poolColumns.Add(i<NUMBER?1:0);
        }
        
        int currPosX = p.x;

        List<int> target = new List<int>();
        // There is one draw per column except the striker's, which matches the pool size. With
        // width 8 all seven other columns are hit; with width 20 a random 12 of the 19 are hit.
        for (int i = arena.boardWidth - 1; i >= 0; i--)
        {
            if(currPosX != i)//if player pos then never get banana damage
            {
                int randColumIndex = UnityEngine.Random.Range(0,poolColumns.Count);
            
                if(poolColumns[randColumIndex]==1)target.Add(i);
            
                // The pick is taken out of the pool, so picks are drawn without replacement.
                poolColumns.RemoveAt(randColumIndex);
            }
        
        }
        
		JobManager.instance.StartCoroutine( Apply(p, allPlayers, arena, target, DAMAGE) );
	}
	
	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, ServerMoveData moveData)
    {
        allPlayers.Remove(p);
        var broadData = moveData.data;


        // data[1] holds '^'-separated column indices and data[2] the damage: '7^4^0' with '40'
        // targets columns 7, 4 and 0 for 40 damage. A non-numeric part makes int.Parse throw.
        string[] str = broadData[1].Split('^');
        List<int> colList = new List<int>();
        for (var i=0; i<str.Length; i++)
        {
            Debug.Log("---colList["+i+"]:" + str[i]);
            colList.Add( int.Parse(str[i]) );
        }
		JobManager.instance.StartCoroutine( Apply(p, allPlayers, arena, colList, int.Parse(broadData[2])) );
    }
	
	
	private static IEnumerator Apply(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, List<int> columns, int damage)
	{
        BonusManager.GetInstance().UpdateBonusLabel("BANANA BOMBS");
		
		// Stored before the first yield, so Activate, HitLocalRow and ShowImpactCo read this
		// strike's data.
		striker = p;
        strikeAllPlayers = allPlayers;
        strikeArena = arena;
        targetColumns = columns;
        targetDamage = damage;
        
		p.character.soundManager.PlayClip( BonusManager.GetInstance().bananasSummonSound );
		p.character.EnablePersonalCamera();
		p.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.OH);
		p.character.face.QueueExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
		
		// Play Monkey Anim & show bananas
		yield return JobManager.instance.StartCoroutine( p.character.DoBananaBombs() );
		
		while ( hitCount > 0 )
		{
            
			yield return null;
		}

		// Clean resets only striker; the other static fields keep this strike's values until the
		// next Apply overwrites them.
		Clean();
        
        Messenger.postMessage(GameMessageType.OnActionComplete);
        
	}
	
	/// <summary>
	/// Drops bombs from the last column down to 0, waiting 0.2 s per column whether it is targeted
	/// or not, while the roaming camera pans for 3.4 s. After a further 1.7 s the striker's paused
	/// animation resumes.
	/// </summary>
	public static IEnumerator Activate()
	{
		striker.character.face.ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
		striker.character.animation["BananaBombs"].speed = 0; // start animation paused
		
		var manager = striker.character.GetComponent<BananaManager>();
		var bananaObj = Jungle.GetInstance().banana;
		
		
		CameraManager.GetInstance().ChangeToRoaming();
		CameraManager.GetInstance().roamingCam.GetComponent<PersonalCamera>().Reset();
		CameraManager.GetInstance().roamingCam.transform.position = CameraManager.GetInstance().roamingBananaPos1.position;
		CameraManager.GetInstance().roamingCam.transform.rotation = CameraManager.GetInstance().roamingBananaPos1.rotation;
		iTween.MoveTo(CameraManager.GetInstance().roamingCam.gameObject, iTween.Hash("time", 3.4f, "position", CameraManager.GetInstance().roamingBananaPos2.position, "easetype", iTween.EaseType.linear));

		
		int numCols = strikeArena.boardWidth - 1;
		for (int i = numCols; i >= 0; i--)
		{
            Debug.Log("****i:" + i);
			if ( targetColumns.Contains(i) == true )
			{
				int col = i;
				
				// Find hit players in col
				var hitPlayer = HitLocalRow(col);
				
				// Create bananas
				var bananaBomb = manager.CreatePrefabItem(bananaObj.prefab, strikeArena.portholes[numCols - col].transform);
				var bomb = bananaBomb.AddComponent<BananaBombObj>();
				
				if (hitPlayer != null)
				{
					if (hitPlayer.HasValidShield())
					{
						Vector3 rot = hitPlayer.character.transform.rotation.eulerAngles;
						hitPlayer.character.transform.rotation = Quaternion.Euler(rot.x, 0, rot.z);
						hitPlayer.character.DoShieldProtect();
					}
					
					bomb.targetPlayer = hitPlayer;
					bomb.targetPosZ = hitPlayer.character.transform.position.z;
				}
				else
				{
					// With nobody in the column, the bomb has no target player and falls to z =
					// -13.
					bomb.targetPosZ = -13;
				}
			}
			
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(1.7f);
		
		striker.character.face.ChangeExpression(EyeType.ANGRY_THIN, MouthType.FEAR);
		striker.character.animation["BananaBombs"].speed = 1f;
	}
	
	/// <summary>
	/// Scans rows from boardHeight - 1 down to 1 and returns the first player found, so the player
	/// in the highest row is hit: with players at (3,2) and (3,5), column 3 returns the one at
	/// (3,5).
	/// </summary>
	private static GamePlayer HitLocalRow(int col)
	{
		// Find hit players in col
		int len = strikeAllPlayers.Count;

		for (int row = strikeArena.boardHeight - 1; row >= 1; row--) // ignore starting row at position 0
		{
			for (int j = 0; j < len; j++)
			{
				GamePlayer p = strikeAllPlayers[j];
				if (p.x == col && p.y == row)
				{
					return p;
				}
			}
		}
		return null;
	}
	
	public static void ShowImpact(GamePlayer targetPlayer)
	{
		JobManager.instance.StartCoroutine( ShowImpactCo(targetPlayer) );
	}
	
	public static IEnumerator ShowImpactCo(GamePlayer targetPlayer)
	{
		// Counted before any yield, so Apply's wait includes this impact.
		hitCount++;
		
		int qual = BMQualityManager.LevelFromQuality( BMQualityManager.GetLevel() );
		GameObject bananaImpactPrefab;
		if (qual < 2)
		{
			bananaImpactPrefab = BonusManager.GetInstance().bananaImpactEffectLo;
		}
		else
		{
			bananaImpactPrefab = BonusManager.GetInstance().bananaImpactEffect;
		}
		var bananaImpact = Object.Instantiate(bananaImpactPrefab) as GameObject;
		bananaImpact.transform.position = targetPlayer.character.head.transform.position;
		
		// A shield takes the whole hit: no health is removed, and the shield ends after the block
		// animation.
		if ( targetPlayer.HasValidShield() == true)
		{		
			yield return JobManager.instance.StartCoroutine( targetPlayer.character.DoShieldImpact() );
			
			targetPlayer.ShowBlock();
			
			yield return new WaitForSeconds(1.0f);
			
			targetPlayer.character.face.ResetLook();
			
			yield return JobManager.instance.StartCoroutine( targetPlayer.character.EndShield() );
			
			yield return new WaitForSeconds(0.2f);
		}
		else
		{		
			// Needs striker to still be set, so this must run before Apply calls Clean. Knockback
			// is told whether the target survived, and only survivors get up.
			bool isDead = targetPlayer.RemoveHealth(targetDamage, striker.playerId);
			yield return JobManager.instance.StartCoroutine( targetPlayer.character.Knockback(!isDead) );
			
			if (!isDead)
				yield return JobManager.instance.StartCoroutine( targetPlayer.character.Getup() );
		}
		
		hitCount--;
	}
	
	
	private static void Clean()
	{
		Debug.Log("BananaBombs.Clean()");
		striker = null;
		
	}
}
