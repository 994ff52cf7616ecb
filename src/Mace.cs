/*
 * Gives a player the mace bonus and has them strike each visible player on the surrounding tiles,
 * either when the bonus is gained or on later turns while it lasts. Each of the four entry points
 * removes the striker from the player list and starts Apply. Turns and damage come from constants
 * for local moves and from the server's move data otherwise. Apply, ApplyBeats, ApplyBeat and
 * ApplyImpact share the striker, current target, damage and victim queue through static fields. A
 * second mace action started before Clean would overwrite them. Clean resets them just before
 * OnActionComplete is posted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mace : TurnBonus
{
	/// <summary>
	/// DAMAGE and TURNS feed only the local entry points; server-driven calls take both from move
	/// data.
	/// </summary>
	private const int DAMAGE = 35;
	public const int TURNS = 3;
	public const int RANGE = 1;
	public const int PRE_ID = 110;
	/// <summary>
	/// Set by Apply and read by ApplyImpact when the blow lands.
	/// </summary>
	static int strikeDamage;
    
	static GamePlayer striker;
	static GamePlayer currentTarget;
	/// <summary>
	/// Victims in strike order, filled by CalculateVictims and emptied one by one in ApplyBeats.
	/// </summary>
	static Queue<GamePlayer> strikePlayers = new Queue<GamePlayer>();
	/// <summary>
	/// Tiles lit red around the striker, kept so each can get its previous highlight back after the
	/// strikes.
	/// </summary>
	static List<Tile> highlightedTiles = new List<Tile>();
	
	public Mace (int turns, int strikeDamage) : base(turns)
	{
		type = BonusType.MACE;
		nameCode = "Mace";
		dispColour = new Color(1f, 155f/255f, 0f);
	}

	public static void ApplyLocal(GamePlayer p, List<GamePlayer> allPlayers, Arena arena)
	{
		// Removing p mutates the caller's list, so the striker can never be one of its own
		// victims.
		allPlayers.Remove(p);
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, TURNS, DAMAGE, true));
	}

	public static void ApplyPreLocal(GamePlayer p, List<GamePlayer> allPlayers, Arena arena)
	{
		allPlayers.Remove(p);
		// With isFromGain false no bonus is added, and the strike happens only if someone is in
		// range.
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, TURNS, DAMAGE, false));
	}

	public static void ApplyFromServer(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, ServerMoveData moveData)
	{
		allPlayers.Remove(p);
		// data[1] is the turn count and data[2] the damage.
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, int.Parse(moveData.data[1]), int.Parse(moveData.data[2]), true));
	}

	public static void ApplyPreFromServer(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, ServerMoveData moveData)
	{
		allPlayers.Remove(p);
		JobManager.instance.StartCoroutine(Apply(p, allPlayers, arena, int.Parse(moveData.data[1]), int.Parse(moveData.data[2]), false));
	}

	static IEnumerator Apply(GamePlayer p, List<GamePlayer> allPlayers, Arena arena, int turns, int damage, bool isFromGain)
	{
		// striker must be set before CalculateVictims, which reads its position.
		striker = p;
		CalculateVictims(allPlayers);
		strikeDamage = damage;
		// A gain always plays the bonus animation even with nobody nearby, while a later-turn
		// strike with an empty queue goes straight to Clean.
		if (isFromGain || strikePlayers.Count > 0)
		{
			if (isFromGain)
			{
				// Checked before AddBonus so DoMace learns whether the player already held a mace.
				bool hasMace = p.HasBonus(BonusType.MACE);
				p.AddBonus(new Mace(turns, damage));

				p.character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
				p.character.EnablePersonalCamera();
				yield return JobManager.instance.StartCoroutine(p.character.DoMace(hasMace));
			}
			yield return JobManager.instance.StartCoroutine(ApplyBeats(arena, p, allPlayers, isFromGain));
		}
		Clean();

		Messenger.postMessage(GameMessageType.OnActionComplete);
	}

	/// <summary>
	/// Uses Chebyshev distance, so diagonal neighbours count as 1. Example: a striker at (3,4)
	/// reaches (4,5), where max(1,1)=1, but not (5,4), where the distance is 2. Players under
	/// VANISH are skipped.
	/// </summary>
	public static void CalculateVictims(List<GamePlayer> allPlayers)
	{
		int p1X = striker.x;
		int p1Y = striker.y;
		// A fresh queue on every call, so calling it again does not add duplicates.
		strikePlayers = new Queue<GamePlayer>();
		foreach (GamePlayer p2 in allPlayers)
		{
			int diffX = p2.x - p1X;
			int diffY = p2.y - p1Y;
			int dist = Mathf.Max(Mathf.Abs(diffX), Mathf.Abs(diffY));
			if (dist <= RANGE && !p2.HasBonus(BonusType.VANISH)) {
				strikePlayers.Enqueue(p2);
			}
		}
	}

	public static IEnumerator ApplyBeats(Arena arena, GamePlayer p, List<GamePlayer> allPlayers, bool isFromGain)
	{
		// Recomputed here, so the count checked in Apply only decides whether to get this far.
		CalculateVictims(allPlayers);
		if (strikePlayers.Count > 0)
		{
			highlightedTiles = new List<Tile>();
			for (int i = -RANGE; i <= RANGE; i ++)
			{
				for (int j = -RANGE; j <= RANGE; j ++)
				{
					int iX = p.x + i;
					int iY = p.y + j;
					Debug.Log("---iX:" + iX + ", iY:" + iY);
					// Skips the striker's own tile.
					if (!(iX == p.x && iY == p.y))
					{
						// Row 0 is excluded as well as off-board tiles. Example: a striker at
						// (0,1) highlights only (0,2), (1,1) and (1,2).
						if (iX >= 0 && iX < arena.boardWidth && iY >= 1 && iY < arena.boardHeight) 
						{
							Debug.Log("---YES HIGHLIGHT!");
							Tile tile = arena.tiles[iX, iY];
							tile.Highlight(TileSideType.RED);
							highlightedTiles.Add(tile);
						}
					}
				}
			}

			// currentTarget is set before each swing, because ApplyBeat and ApplyImpact read it.
			while (strikePlayers.Count > 0) {
				currentTarget = strikePlayers.Dequeue();
				yield return JobManager.instance.StartCoroutine(striker.character.UnsheathMace());
				yield return JobManager.instance.StartCoroutine(ApplyBeat(arena));
			}
			foreach (Tile t in highlightedTiles)
			{
				t.RestorePreviousHighlight();
			}
			// The mace is sheathed once, after every queued target has been hit.
			yield return JobManager.instance.StartCoroutine(striker.character.SheathMace());
		} else if (isFromGain)
		{
			// A gain with no victims still plays SheathMace so the gain sequence finishes.
			yield return JobManager.instance.StartCoroutine(striker.character.SheathMace());
		}
	}

	public static IEnumerator ApplyBeat(Arena arena)
	{
		// The roaming camera starts on the striker's tile at height 0.4.
		Tile t = arena.tiles[striker.x,striker.y];
		Camera roamingCam = CameraManager.GetInstance().roamingCam;
		float ang = 180;
		
		//Move Roaming Cam
		Vector3 p1Pos = striker.character.transform.position;
		Vector3 p2Pos = currentTarget.character.transform.position;
		// Halfway between the striker and the target, lowered to height 0.2 below.
		Vector3 midPoint = p1Pos - (p1Pos - p2Pos)/2;
		roamingCam.transform.position = new Vector3(t.transform.position.x, .4f, t.transform.position.z);
		midPoint.y = .2f;
		
		if (ang>90f)
		{
			// The int cast truncates the yaw, so 89.9 counts as 89. A yaw of exactly 90 or 270
			// shifts the look point 0.8 along -z, and any other yaw shifts it along -x.
			int p1Ang = (int)striker.character.transform.rotation.eulerAngles.y;
			if (p1Ang==90 || p1Ang==270)
			{
				midPoint.z -= .8f;
			}
			else
			{
				midPoint.x -= .8f;
			}
		}
		roamingCam.transform.LookAt(midPoint);
		// Moving along -forward in world space pulls the camera 2.3 units back from the midpoint
		// while it keeps facing it.
		roamingCam.transform.Translate(-roamingCam.transform.forward * 2.3f, Space.World);
		CameraManager.GetInstance().ChangeToRoaming();
		
		//Player Targeting
		striker.character.transform.LookAt(currentTarget.character.transform);
		JobManager.instance.StartCoroutine(striker.character.UseMace());

		// A shielded target turns toward the striker and raises the shield before the swing is
		// awaited.
		if (currentTarget.HasValidShield())
		{
			currentTarget.character.transform.LookAt(striker.character.transform);
			currentTarget.character.DoShieldProtect();
		}

		yield return JobManager.instance.StartCoroutine(striker.character.UseMace());
	}

	/// <summary>
	/// Resolves the blow on currentTarget using strikeDamage, so it must run during a strike,
	/// before Clean. A valid shield blocks the blow. Otherwise the damage is credited to the
	/// striker's id, and the target is knocked back with 2 and gets up unless killed.
	/// </summary>
	public static IEnumerator ApplyImpact()
	{
		if (currentTarget.HasValidShield())
		{
			currentTarget.ShowBlock();
			yield return JobManager.instance.StartCoroutine(currentTarget.character.DoShieldImpact());
			yield return new WaitForSeconds(1);
			yield return JobManager.instance.StartCoroutine(currentTarget.character.EndShield());
		} else
		{
			bool isDead = currentTarget.RemoveHealth(strikeDamage, striker.playerId);
			yield return JobManager.instance.StartCoroutine(currentTarget.character.Knockback(false, 2));
			if (!isDead)
			{
				yield return JobManager.instance.StartCoroutine(currentTarget.character.Getup());
			}
		}
	}

	/// <summary>
	/// The queue and the tile list are cleared in place rather than replaced.
	/// </summary>
	static void Clean()
	{
		striker = null;
		currentTarget = null;
		strikePlayers.Clear();
		highlightedTiles.Clear();
	}
}
