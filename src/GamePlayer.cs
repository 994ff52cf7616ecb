/*
 * Holds one match player: grid position, health, bonuses held per type, and the BMonkey character
 * that displays them. After construction, one of the two Create methods fills the data and builds
 * the character, and PopulateCharacter must run only after that. Health and bonus changes raise
 * updateHealth or die and post Messenger messages keyed by playerId. For choosing a move,
 * PrecalculateAvailableTiles fills availableTiles, CalculateMove picks an offset into currentMove,
 * and ActivateMove applies it. ValidateServerData overwrites state from a comma-separated snapshot
 * in the same layout GetDebugData writes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePlayer
{
	public BMonkey character;
	public bool isAI = false;
	public AIIntelligence ai;
	
	// server data / profile data
	public int userId;
	public string username;
	public string presName;
	public bool isGuest;
	public int playerId;
	public int x;
	public int y;
	public int health = 100;
	/// <summary>
	/// This cap is applied only in AddHealth; server data and the constructor default can set
	/// health directly.
	/// </summary>
	private int maxHealth = 100;
	/// <summary>
	/// This total grows on every RemoveHealth call and is never reset here.
	/// </summary>
	public int healthLost;
	public int points;
	public Rank rank;
	public int won;
	public int lost;
	public int finalPosition = -1;
	/// <summary>
	/// Indexed by the attacker's playerId, so valid ids are 0 to 3, matching the four start
	/// positions.
	/// </summary>
	private int[] damageTaken = new int[4];
	
	[HideInInspector]
    public bool isBattlingOff = false; // if monkey is currently in battle off
	[HideInInspector]
    public int battleOffRoll;
    /// <summary>
    /// A value of -1 means no preset; otherwise it replaces posId for one MoveToBattleOffPos call
    /// and is then cleared.
    /// </summary>
    private int presetBattleOffDir = -1;
	
	/// <summary>
	/// This is an offset from x,y rather than a target tile: CalculateMove sets it and ActivateMove
	/// adds it.
	/// </summary>
	public Move currentMove = new Move(0, 0);
	
	/// <summary>
	/// One slot per BonusType, indexed by its int value, so each enum value must be below 20 and a
	/// player holds at most one bonus of each type.
	/// </summary>
	public TurnBonus[] bonusList = new TurnBonus[20];
	
	/// <summary>
	/// Set to the most recently created player whose username matches the profile's.
	/// </summary>
	public static GamePlayer me;
	public BonusType lastBonus;
	public bool isMe;
	
	public bool isCheckedMace;
	public bool isCheckedPoison;
	
	/// <summary>
	/// Null until PrecalculateAvailableTiles runs, and CalculateMove iterates it without a check.
	/// </summary>
	private List<Tile> availableTiles;
	public bool isVanishAvailable;
	public bool isShieldAvailable;
	public bool isShielded;
	
	private int defaultMoveRange = 2;
	private int damageMultiplier = 1;
	
	/// <summary>
	/// This adds the full amount requested even when health is capped, so health 90 plus 20 gives
	/// health 100 but healthAdded +20.
	/// </summary>
	public int healthAdded = 0;
	
	public GamePlayer(int playerId)
	{
		this.playerId = playerId;
	}
	
	public static float floorY = -1.126f;
	
	/// <summary>
	/// Both tables are indexed by playerId and hold board x,y.
	/// </summary>
	private static Move[] START_POS = { new Move(0, 4), new Move(4, 5), new Move(8, 5), new Move(12, 4) };
	private static Move[] TRAINING_START_POS = { new Move(2, 3), new Move(6, 2), new Move(8, 3), new Move(10, 4) };
	
	// character events
	public event Action<GamePlayer> die;
	public event Action<int> updateHealth;
	
	public void CreateFromLocalData(string username, string[] charParams)
	{
		this.username = username;
		presName = this.username;
		if (PlayerProfile.GetInstance().username == username)
		{
			me = this;
			isMe = true;	
		}
		
		// Players built from local data are always guests, which is why PopulateCharacter never
		// reads their unset rank.
		isGuest = true;
		
		if (GameModeSettings.mode == GameMode.TRAINING)
		{
			x = TRAINING_START_POS[playerId].x;
			y = TRAINING_START_POS[playerId].y;
			health = 30;
		}
		else
		{
			x = START_POS[playerId].x;
			y = START_POS[playerId].y;
			health = maxHealth;
		}
		
		CreateCharacter(charParams);
	}
	
	public void CreateFromServerData(string[] pData)
	{
		// Row layout: 0 userId, 1 username, 2 presName, 3 x, 4 y, 5 health, 6 won, 7 lost, 8
		// '!'-separated character params, 9 guest flag ("0" means guest), 10 points.
		userId = int.Parse(pData[0]);
		username = pData[1];
		presName = pData[2];
		isGuest = (pData[9] == "0");
		
		if (PlayerProfile.GetInstance().username == username)
		{
			me = this;
			isMe = true;	
		}
		
		x = int.Parse(pData[3]);
		y = int.Parse(pData[4]);
		health = int.Parse(pData[5]);
		points = int.Parse(pData[10]);
		// Rank comes from points, not from the won/lost counts.
		rank = Jungle.GetInstance().GetRankLevel(points);
		won = int.Parse(pData[6]);
		lost = int.Parse(pData[7]);
		
		string[] charParams = pData[8].Split('!');
		CreateCharacter(charParams);
	}
	
	private void CreateCharacter(string[] charParams)
	{
		character = BMonkey.GenerateCharacter(this, charParams);
		
	}
	
	public void PopulateCharacter()
	{
		character.SetCullingLayers(playerId);

		if (GameModeSettings.mode == GameMode.TRAINING)
		{
			if (isAI)
			{
				character.transform.Rotate(Vector3.up, 90);
			}
		}
		else
		{
			// Outside training the characters line up along x: player 0 stands at 69.6 and player
			// 3 at 69.6 - 12.6 = 57.0.
			character.transform.position = new Vector3(69.6f - (playerId*4.2f), 20.53f, 0.51f);
			character.transform.Rotate(Vector3.up, 180);
		}
		
		// This local shadows the field and is cut to 12 characters for the intro label only; the
		// name label below uses the full upper-cased field.
		string presName = this.presName.ToUpper();
		if (presName.Length > 12)
		{
			presName = presName.Substring(0, 12);
		}
		
		if (isMe && isGuest)
		{
			presName = "YOU";
		}
		
		// Guests pass rank id -1, so rank is read only for non-guests.
		character.introInfoLabel.SetName(presName, isGuest ? -1 : rank.id, isGuest, character.monkeyType);
		
		if (character.nameLabel != null)
		{
			if (isMe && isGuest)
			{
				character.nameLabel.text = "YOU";
				character.nameLabel.Commit();	
			}
			else
			{
				character.nameLabel.text = this.presName.ToUpper();
				character.nameLabel.Commit();	
			}
			Bounds nameLabelMeshBound = character.nameLabel.gameObject.GetComponentInChildren<MeshFilter>().sharedMesh.bounds;
			// set healthbar properties
			HealthIndicator healthbar = character.nameLabel.gameObject.GetComponentInChildren<HealthIndicator>();
			healthbar.SetPlayer(this);
			// Places the health bar from the label's x position and the negative width of its
			// mesh.
			healthbar.SetHealthBarAsChild(character.nameLabel.gameObject.transform.localPosition.x, -nameLabelMeshBound.size.x);
			if (GameModeSettings.mode == GameMode.TRAINING)
			{
				healthbar.gameObject.SetActiveRecursively(false);	
			}
		}
	}
	
	public IEnumerator ActivateMove(Vector2 pos)
	{
		// A sleeping player neither moves nor jumps, and currentMove stays unapplied. The board
		// coordinates change before the jump animation starts, so they lead the visible position.
		if (!HasBonus(BonusType.SLEEP))
		{
			x += currentMove.x;
			y += currentMove.y;

			// Vector2 pos carries the target x and z, while the height is kept from the current
			// transform.
			yield return JobManager.instance.StartCoroutine(character.JumpTo(new Vector3(pos.x, character.transform.position.y, pos.y))); //pos.y is actually pos.z
		}
	}
	
	public void AddBonus(TurnBonus bonus) { AddBonus(bonus, true); }
	public void AddBonus(TurnBonus bonus, bool isShowMessage)
	{
		// A new type takes the slot; an existing bonus keeps its object and gains the incoming
		// turns.
		if (!HasBonus(bonus.type))
		{
			bonusList[(int)bonus.type] = bonus;
		}
		else
		{
			bonusList[(int)bonus.type].AddTurns(bonus.turnsLeft);	
		}
		
		// The message shows one fewer than turnsLeft: a 3-turn bonus shows "+2 TURNS" and a 2-turn
		// bonus shows "+1 TURN".
		int turns = bonus.turnsLeft - 1;
		character.ShowMessage("+" + turns + " TURN" + (turns == 1 ? string.Empty : "S"), Bonus.LIGHT_BLUE, Bonus.DARK_BLUE, true);
		BonusUpdated();
	}
	
	public void DecrementBonuses()
	{
		int len = bonusList.Length;
		bool isUpdated = false;
		for (int i=0; i<len; i++)
		{
			TurnBonus bonus = bonusList[i];
			// Only bonuses flagged for automatic decrement tick down; a bonus that reaches 0 or
			// fewer turns goes through RemoveBonus so that its type-specific cleanup runs.
			if (bonus != null && bonus.isValidAutoDecrement)
			{
				isUpdated = true;
				bonus.DecrementTurn();
				if (bonus.GetTurnsLeft() <= 0)
				{
					RemoveBonus(bonus.type);	
				}
			}
		}
		
		if (isUpdated) BonusUpdated();
	}
	
	public void RemoveBonus(BonusType type)
	{
		if (HasBonus(type))
		{
			Bonus oldBonus = bonusList[(int)type];
			// The slot is cleared before cleanup, so HasBonus already reports false while the
			// effect is being undone.
			bonusList[(int)type] = null;
			switch (type)
			{
				case BonusType.VANISH:
						character.Show(); 
						character.RefreshShaders();
						break;
				case BonusType.SHIELD:
						character.itemManager.RemoveShield();
						break;
				case BonusType.MACE:
						character.itemManager.OnRemoveMace();
						break;
				case BonusType.BERSERKER:
                        character.RefreshShaders();
                        break;
				case BonusType.SLEEP:
						Sleep.RemoveEffect(oldBonus as Sleep);
						character.animation.Stop("Sleep");
                        character.face.ResetLook();
						break;
				case BonusType.POISON:
						Poison.RemoveEffect(oldBonus as Poison);
						break;
			}
			BonusUpdated();
		}
	}
	
	public void RemoveBonuses()
	{
		int len = bonusList.Length;
		for (int i=0; i<len; i++)
		{
			TurnBonus bonus = bonusList[i];
			if (bonus != null)
			{
				RemoveBonus(bonus.type);	
			}
		}
		// The update is posted even when no bonus was held.
		BonusUpdated();
	}
	
	public TurnBonus GetBonus(BonusType type)
	{
		return bonusList[(int)type];	
	}
	
	public bool HasBonus(BonusType type)
	{
		return (bonusList[(int)type] != null);	
	}
	
	public bool HasValidShield()
	{
		// A shield does not count while its holder is asleep.
		return (HasBonus(BonusType.SHIELD) && !HasBonus(BonusType.SLEEP));
	}
	
	private void BonusUpdated()
	{
		Messenger<int>.postMessage(GameMessageType.OnBonusUpdated, this.playerId);
	}
	
	public void ShowBlock()
	{
		character.ShowMessage("BLOCK", Bonus.GREY);
	}
	
	/// <summary>
	/// An active Berserker's multiplier replaces the default of 1; the two are not combined.
	/// </summary>
	public int GetDamageMultiplier()
	{
		if (HasBonus(BonusType.BERSERKER))
			return (GetBonus(BonusType.BERSERKER) as Berserker).multiplier;
		else
			return damageMultiplier;
	}
	
	public int GetDamageTaken(int playerId)
	{
		if (this.playerId == playerId)
		{
			// Asking about itself returns -10 instead of reading damageTaken.
			return -10;
		}
		return damageTaken[playerId];
	}
	
	public void ResetDamageTaken(int playerId)
	{
		damageTaken[playerId] = 0;
	}
	
	public int GetHealth()
	{
		return health;
	}
	
	public void AddHealth(int addHealth)
	{
        health += addHealth;
        healthAdded += addHealth;
        if (health > maxHealth) health = maxHealth;
        character.ShowMessage("+" + addHealth, Color.green);
		HealthUpdated();
	}
	
	public bool RemoveHealth(int removeHealth, int playerId)
	{
		healthLost += removeHealth;
		health -= removeHealth;
		// An attacker id of -1 records damage without crediting any attacker.
		if (playerId != -1)
		{
			damageTaken[playerId] += removeHealth;
		}
		
		// immediately remove vanish & sleep
		RemoveBonus(BonusType.VANISH);
		// Any hit ends vanish and sleep at once, each with its own cleanup.
		RemoveBonus(BonusType.SLEEP);
		
		// Health is clamped to 0 and die is raised before the damage message. For example, 15
		// health taking 20 becomes 0, healthLost rises by 20, and the call returns true.
		if (health <= 0)
		{
			health = 0;
			Die();
		}
		
		character.ShowMessage("-" + removeHealth, Color.red);
		HealthUpdated();
		return (health <= 0);
	}
	
	public void HealthUpdated()
	{
		if (updateHealth != null) updateHealth(health);
		Messenger<int>.postMessage(GameMessageType.OnScoreboardPlayerUpdated, playerId);
	}
	
	public void Abandon()
	{
		// Bonuses are cleared first so that their effects are undone before die fires.
		RemoveBonuses();
		Die();
	}
	
	public void Die()
	{
		character.nameLabel.color = Color.red;
		character.nameLabel.color2 = Color.red;
		character.nameLabel.Commit();
		
		if (die != null) die(this);
	}
	
	public int GetMoveRange()
	{
		int extraRange = 0;
		if (HasBonus(BonusType.EXTRA_JUMP))
		{
			extraRange = (GetBonus(BonusType.EXTRA_JUMP) as ExtraJump).extraRange;
		}
		// With no extra jump the range is 2, so the move scan covers a 5x5 square.
		return defaultMoveRange + extraRange;
	}
	
	public void SetLastBonus(BonusType type)
	{
		lastBonus = type;	
	}
	
	public void ValidateServerData(string serverData)
	{
		// data[0] (playerId) is not read; fields 1 to 4 are x, y, health and the bonus list.
		string[] data = serverData.Split (',');
		x = int.Parse(data[1]);
		y = int.Parse(data[2]);
		health = int.Parse(data[3]);
		character.UpdateToTilePosition();
		HealthUpdated();
		string[] bonusData = data[4].Split('!');
		// The list ends with '!', so the last split piece is empty and is skipped. For example,
		// "2:3!5:1!" splits into "2:3", "5:1" and "", giving len 2.
		int len = bonusData.Length-1;
		// Existing bonuses are removed first, with cleanup, so the server list replaces the local
		// one instead of adding turns to it.
		RemoveBonuses();
		for (int i=0; i<len; i++)
		{
			string[] bonusInfo = bonusData[i].Split(':');
			int bonusId = int.Parse(bonusInfo[0]);
			int turns = int.Parse(bonusInfo[1]);
			// Ids with no case here are silently skipped.
			switch (bonusId)
			{
				case (int)BonusType.VANISH:
					AddBonus(new Vanish(turns), false);
					break;
				case (int)BonusType.BERSERKER:
					AddBonus(new Berserker(turns, Berserker.MULTIPLIER), false);
					break;
				case (int)BonusType.SHIELD:
					AddBonus(new Shield(turns), false);
					break;
				case (int)BonusType.MACE:
					AddBonus(new Mace(turns, 3), false);
					break;
				case (int)BonusType.EXTRA_JUMP:
					AddBonus(new ExtraJump(turns, ExtraJump.EXTRA_RANGE), false);
					break;
				case (int)BonusType.SLEEP:
					// Sleep and poison need a visual effect, so the effect is cloned from the
					// BonusManager template and attached to the spine or the head.
					GameObject sleepBase = BonusManager.GetInstance().sleepEffect;
					GameObject sleepEffect = UnityEngine.Object.Instantiate(sleepBase) as GameObject;
					sleepEffect.transform.parent = character.spine.transform;
					sleepEffect.transform.localPosition = sleepBase.transform.position;
					sleepEffect.transform.rotation = sleepBase.transform.rotation;
					AddBonus(new Sleep(turns, sleepEffect), false);
					break;
				case (int)BonusType.POISON:
					GameObject poisonBase = BonusManager.GetInstance().poisonEffect;
					GameObject poisonEffect = UnityEngine.Object.Instantiate(poisonBase) as GameObject;
					poisonEffect.transform.parent = character.head.transform;
					poisonEffect.transform.localPosition = Vector3.zero;
					poisonEffect.transform.rotation = Quaternion.identity;
					AddBonus(new Poison(turns, Poison.DAMAGE, playerId, poisonEffect), false);
					break;				
			}
		}
	}
	
	public string GetDebugData()
	{
		string bonusData = string.Empty;
		int len = bonusList.Length;
		for (int i=0; i<len; i++)
		{
			TurnBonus bonus = bonusList[i];
			if (bonus != null)
			{
				bonusData += (int)bonus.type + ":" + bonus.turnsLeft + "!";
			}
		}
		// Uses the same layout that ValidateServerData reads, with the bonus list ending in '!'.
		return playerId + "," + x + "," + y + "," + health + "," + bonusData;
	}
	
	public void PrecalculateAvailableTiles(Arena arena)
	{
		availableTiles = new List<Tile>();
		isVanishAvailable = false;
		
		// A sleeping player gets an empty list and no vanish flag.
		if (!HasBonus(BonusType.SLEEP))
		{
			int moveRange = GetMoveRange();
			// Scans a square of side 2*range+1 centred on the player, including the player's own
			// tile.
			for (int dx = -moveRange; dx <= moveRange; dx++)
			{
				for (int dy = -moveRange; dy <= moveRange; dy++)
				{
					int nx = x + dx;
					int ny = y + dy;
					// Board rows start at 1, and the tiles array is read one row lower, at ny - 1.
					if (nx >= 0 && nx < arena.boardWidth && ny >= 1 && ny < arena.boardHeight)
					{
						Tile tile = arena.tiles[nx, ny - 1];							
						if (tile.bonus != null)
						{
							switch (tile.bonus.type)
							{
								case BonusType.VANISH:
									isVanishAvailable = true;
									break;
								default:
									break;
							}
							// Only tiles holding a bonus are kept, and any vanish tile within
							// reach sets isVanishAvailable.
							availableTiles.Add(tile);
						}
					}
				}
			}
		}
	}
	
	public void CalculateMove(Arena arena, List<GamePlayer> otherPlayers)
	{
		List<Tile> suitableBonuses = new List<Tile>();
		MonkeyType bmtype = character.monkeyType;
		foreach (Tile tile in availableTiles)
		{
			if (tile.bonus != null)
			{
				// EASY scores tiles randomly from 10 to 49, ignoring their type.
				if (ai == AIIntelligence.EASY)
				{
					tile.tempWeight = UnityEngine.Random.Range(10, 50);
				}
				else
				{
					bool isBerserk = HasBonus(BonusType.BERSERKER);
					bool isMace = HasBonus(BonusType.MACE);
					bool isVanish = HasBonus(BonusType.VANISH);
					bool isShield = HasBonus(BonusType.SHIELD);
					switch (tile.bonus.type)
					{
						case BonusType.BERSERKER:
							tile.tempWeight = isBerserk ? 10 : 40;
							break;
						case BonusType.CLEANSE:
							tile.tempWeight = 20;
							break;
						case BonusType.EMPTY:
							tile.tempWeight = 0;
							break;
						case BonusType.EXTRA_JUMP:
							tile.tempWeight = HasBonus(BonusType.EXTRA_JUMP) ? 5 : 20;
							break;
						case BonusType.HEALTH:
							// Health weight grows as health falls: at 30 health it is 70.
							tile.tempWeight = 100 - health;
							break;
						case BonusType.LIGHTNING:
							tile.tempWeight = isBerserk ? 80 : 50;
							break;
						case BonusType.MACE:
							tile.tempWeight = isMace ? 10 : 40;
							break;
						case BonusType.MINE:
							// A mine gets -1, so it sorts below even empty tiles.
							tile.tempWeight = -1;
							break;
						case BonusType.METEOR:
							tile.tempWeight = 50;
							break;
						case BonusType.POISON:
							tile.tempWeight = 40;
							break;
						case BonusType.SHIELD:
							// Without a shield, at 30 health this gives 70/2 + 30 = 65.
							tile.tempWeight = isShield ? 18 : (100-health)/2 + 30;
							break;
						case BonusType.SHOCKWAVE:
							tile.tempWeight = isBerserk ? 60 : 45;
							break;
						case BonusType.SHOTGUN:
							tile.tempWeight = HasBonus(BonusType.BERSERKER) ? 70 : 45;
							break;
						case BonusType.SLEEP:
							tile.tempWeight = 45;
							break;
						case BonusType.SPECIAL:
							// An orangutan with a shield weights this at 100 - health; without one
							// it uses 100 - health/3, so 60 health gives 80.
							if (bmtype == MonkeyType.ORANGUTAN)
							{
								tile.tempWeight = HasBonus(BonusType.SHIELD) ? 100-health : 100 - (health/3);
							}
							else
							{
								tile.tempWeight = HasBonus(BonusType.BERSERKER) ? 85 : 55;
							}
							break;
						case BonusType.VANISH:
							tile.tempWeight = isVanish ? 18 : 42;
							break;
					}
				}
			}
			else
			{
				tile.tempWeight = 0;
			}
			suitableBonuses.Add(tile);
		}
		
		// The list is empty only when availableTiles is empty, and the move then becomes
		// Move.zero.
		if (suitableBonuses.Count > 0)
		{
			// Sorts by weight from highest to lowest and takes the first tile; List.Sort does not
			// promise any order for equal weights.
			availableTiles.Sort(new Comparison<Tile>(delegate(Tile t1, Tile t2) { return t2.tempWeight.CompareTo(t1.tempWeight); }));
			
			Tile tile = availableTiles[0];
			currentMove.x = tile.GetPos().x - x;
			// The +1 matches the one-row offset between board y and the tiles index used in
			// PrecalculateAvailableTiles.
			currentMove.y = tile.GetPos().y - y + 1;
		}
		else
		{
			currentMove = Move.zero;
		}
	}
	
	// 0 - 1
	// |   |
	// 2 - 3
	public void MoveToBattleOffPos(int posId)
	{
		if(presetBattleOffDir!=-1)
			posId=presetBattleOffDir;
		int y = 0;
		float dx = 0;
		float dz = 0;
		// Each corner id shifts the character 0.75 toward the centre and sets its yaw. Any other
		// id leaves it in place and sets yaw to 0.
		switch (posId)
		{
			case 0:
				dz = -0.75f;
				break;
			case 1:
				dx = -0.75f;
				y = 90;
				break;
			case 2:
				dx = 0.75f;
				y = 270;
				break;
			case 3:
				dz = 0.75f;
				y = 180;
				break;
		}
		
		character.transform.localPosition = new Vector3(character.transform.localPosition.x + dx, character.transform.localPosition.y, character.transform.localPosition.z + dz);
		character.transform.localRotation = Quaternion.Euler(new Vector3(character.transform.localRotation.eulerAngles.x, y, character.transform.localRotation.eulerAngles.z));
        presetBattleOffDir = -1;
	}
	
	public int dir {
		get
		{
			// Rounds yaw to the nearest multiple of 45, rounding up above 22: 100 gives 90, 113
			// gives 135, and 350 gives 360.
			int deg = (int)character.transform.localRotation.eulerAngles.y;
			int mDeg = deg % 45;
			int mult = Mathf.FloorToInt(deg / 45);
			
			
			if (mDeg > 22)
			{
				return (mult + 1) * 45;
			}
			return mult * 45;
		}
	}
	
	public bool CheckOutOfBounds()
	{
		// Uses the same limits as the tile scan, so row 0 also counts as out of bounds.
		return x < 0 || x >= Arena.GetInstance().boardWidth || y < 1 || y >= Arena.GetInstance().boardHeight;
	}
}
