/*
 * Keeps one shared table of bonus definitions and draws random bonuses from it by weight. It also
 * dispatches a chosen bonus to the class that plays it and drives the on-screen bonus label. The
 * component is a singleton: Awake registers the first instance and builds the table, which
 * GetInstance and GetBonusById then read. GenerateRandomBonus relies on the total weight computed
 * at the end of that build. ApplyBonus is a coroutine that may first hold a hint window open, then
 * hands off to a bonus class's ApplyLocal or ApplyFromServer, which start their own coroutines and
 * read the effect prefabs and sounds held here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusManager : MonoBehaviour
{
	/// <summary>
	/// Effect prefabs come in pairs: the bonus classes pick the Lo variant when the
	/// BMQualityManager quality level is below 2, and the plain one otherwise.
	/// </summary>
	public GameObject healthEffect;
	public GameObject healthEffectLo;
	public GameObject lavaEffect;
	public GameObject lavaEffectLo;
	public GameObject bloodSplatEffect;
	public GameObject vanishEffect;
	public GameObject vanishEffectLo;
	public GameObject sleepEffect;
	public GameObject sleepEffectLo;
	public GameObject poisonEffect;
	public GameObject poisonEffectLo;
	public GameObject bananaImpactEffect;
	public GameObject bananaImpactEffectLo;
	public GameObject cleanseEffect;
	public GameObject cleanseEffectLo;
	public AudioSource cleanseSound;
	public AudioClip shieldSound;
	public GameObject extraJumpEffect;
	public GameObject extraJumpEffectLo;
	public GameObject berserkerEffect;
	public GameObject berserkerEffectLo;
	public GameObject lightningBuildEffect;
	public GameObject lightningBuildEffectLo;
	public GameObject lightningStrikeEffect;
	public GameObject lightningStrikeEffectLo;
	public GameObject shockwaveBuildEffect;
	public GameObject shockwaveBuildEffectLo;
	public GameObject shockwaveStrikeEffect;
	public GameObject shockwaveStrikeEffectLo;
	public GameObject smackdownBuildEffect;
	public GameObject smackdownBuildEffectLo;
	public GameObject smackdownStrikeEffect;
	public GameObject smackdownStrikeEffectLo;
	public GameObject meteorBuildEffect;
	public GameObject meteorBuildEffectLo;
	public GameObject meteorStrikeEffect;
	public GameObject meteorStrikeEffectLo;
	public GameObject meteorImpactEffect;
	public GameObject meteorImpactEffectLo;
	public GameObject sleepBuildEffect;
	public GameObject sleepBuildEffectLo;
	
	public AudioClip diceSound;
	public AudioClip winSound;
	public AudioClip sleepSound;
	public AudioClip vanishSound;
	public AudioClip bananasSummonSound;
	public AudioClip smackdownSound;
	
	/// <summary>
	/// Every UpdateBonusLabel overload and ResetBonusLabel write to this one label, so it must be
	/// assigned before any of them is called.
	/// </summary>
	public tk2dTextMesh bonusLabel1;
	
	/// <summary>
	/// Sum of the weights of all filled table slots, set by UpdateFrequencies. GenerateRandomBonus
	/// draws below this value, so it must be recomputed after any weight or slot change.
	/// </summary>
	private int totalFrequency;
	/// <summary>
	/// Indexed by the integer value of BonusType, so every type placed here must cast to an index
	/// below 20. Unfilled slots stay null; weighting and drawing skip them, and GetBonusById
	/// returns null for them.
	/// </summary>
	private BonusInfo[] bonusList = new BonusInfo[20];
	
	// singleton
	private static BonusManager instance;

	public BonusManager()
	{
	}

	/// <summary>
	/// Returns the registered instance, or adds a fresh component on a new GameObject when there is
	/// none. A component made this way starts with every public prefab, sound and label reference
	/// unset.
	/// </summary>
	public static BonusManager GetInstance()
	{
		if (instance == null)
		{
			GameObject tempObj = new GameObject("BonusManager");
			instance = tempObj.AddComponent<BonusManager>();
		}

		return instance;
	}

	/// <summary>
	/// Only the first instance becomes the shared one, yet every instance builds its own table.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		
		InitBonuses();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	/// <summary>
	/// Fills the table, then totals the weights. The total is required: with a stale total of zero
	/// every draw would be 0 and always return the first slot with a positive weight.
	/// </summary>
	private void InitBonuses()
	{
		// Slot 0 holds the empty result, so a draw can come up with no bonus; this entry is
		// weighted like any other.
		bonusList[0] = new BonusInfo(BonusType.EMPTY, "", -1, 2400,
								     0f, 1f, Bonus.LIGHT_BROWN_1, Bonus.LIGHT_BROWN_2, "");
		
		bonusList[(int)BonusType.SHOCKWAVE] = new BonusInfo(BonusType.SHOCKWAVE, "Shockwave", 7, 800,
		                                                    0.25f, 1f, Bonus.YELLOW, Bonus.ORANGE,
		                                                    "STRIKES NEARBY ENEMIES WITH DECREASING DAMAGE.");
		
		bonusList[(int)BonusType.CLEANSE] = new BonusInfo(BonusType.CLEANSE, "Debonus", 2, 750,
		                                            	  0.5f, 0.8f, Bonus.LIGHT_BLUE, Bonus.LIGHT_BLUE,
		                                            	  "REMOVES ALL OF YOUR ENEMIES' BONUSES.");
		
		// Descriptions embed each effect class's TURNS value as text at the moment the table is
		// built.
		bonusList[(int)BonusType.VANISH] = new BonusInfo(BonusType.VANISH, "Vanish", 4, 600,
		                                                 0.75f, 1f, Bonus.LIGHT_BLUE, Bonus.LIGHT_BLUE,
		                                                 "MAKES YOU INVISIBLE FOR " + Vanish.TURNS + " TURNS! " +
														 "PROTECTS FROM CERTAIN ATTACKS.");
		
		bonusList[(int)BonusType.BERSERKER] = new BonusInfo(BonusType.BERSERKER, "Berserker", 4, 700,
		                                                    0.5f, 1f, Bonus.LIGHT_BLUE, Bonus.LIGHT_BLUE,
		                                                    "DOUBLES ALL THE DAMAGE YOU DEAL FOR " + Berserker.TURNS + " TURNS.");
		
		bonusList[(int)BonusType.SHIELD] = new BonusInfo(BonusType.SHIELD, "Shield", 4, 500,
		                                                 0.75f, 0.8f, Bonus.LIGHT_BLUE, Bonus.LIGHT_BLUE,
		                                                 "PROTECTS YOU FROM NEARLY ALL DAMAGE FOR " + Shield.TURNS + " TURNS.");
		
		bonusList[(int)BonusType.HEALTH] = new BonusInfo(BonusType.HEALTH, "Health", 0, 1800,
		                                                 0.25f, 0.8f, new Color(0, 1, 0), 
														 new Color(0.1843137254901961f, 0.49411764705882355f, 0.0784313725490196f),
														 "RESTORES YOUR HEALTH!");
		
		bonusList[(int)BonusType.MINE] = new BonusInfo(BonusType.MINE, "Lava", 0, 3000,
		                                               0.5f, 0.6f, new Color(1, 0, 0), 
													   new Color(0.5137254901960784f, 0.03529411764705882f, 0.03529411764705882f),
		                                               "TRIGGERS A LAVA ERUPTION CAUSING DAMAGE TO PLAYER.");
		
		bonusList[(int)BonusType.SHOTGUN] = new BonusInfo(BonusType.SHOTGUN, "Shotgun", 7, 750,
		                                                  0f, 0.6f, Bonus.YELLOW, Bonus.ORANGE,
														  "BLASTS DAMAGE HORIZONTALLY AND VERTICALLY.");
		
		bonusList[(int)BonusType.METEOR] = new BonusInfo(BonusType.METEOR, "Meteorite", 7, 700,
		                                                 0.75f, 0.4f, Bonus.YELLOW, Bonus.ORANGE,
		                                                 "SUMMONS A METEOR ON YOUR WORST ENEMY!");
		
		bonusList[(int)BonusType.MACE] = new BonusInfo(BonusType.MACE, "Mace", 7, 750,
		                                               0.5f, 0.4f, Bonus.YELLOW, Bonus.ORANGE,
		                                               "DEALS ADJACENT DAMAGE FOR " + Mace.TURNS + " TURNS. STAY CLEAR!");
		
		bonusList[(int)BonusType.LIGHTNING] = new BonusInfo(BonusType.LIGHTNING, "Lightning", 7, 400,
		                                                    0.75f, 0.6f, Bonus.YELLOW, Bonus.ORANGE,
		                                                    "SUMMONS A LIGHTNING STRIKE ON ALL ENEMIES.");
		
		bonusList[(int)BonusType.EXTRA_JUMP] = new BonusInfo(BonusType.EXTRA_JUMP, "Extra Jump", 4, 800,
		                                                     0f, 0.4f, Bonus.LIGHT_BLUE, Bonus.LIGHT_BLUE,
		                                                     "INCREASES THE RANGE PLAYER CAN JUMP.");
		
		bonusList[(int)BonusType.SLEEP] = new BonusInfo(BonusType.SLEEP,  "Sleep", 8, 650,
		                                                0.25f, 0.4f, Bonus.LIGHT_BLUE,  Bonus.LIGHT_BLUE,
		                                                "CASTS A SPELL SENDING ONE ENEMY TO SLEEP FOR " + Sleep.TURNS + ".");
		
		// One entry covers all special weapons; ApplyBonus picks the actual effect from the
		// player's monkey type.
		bonusList[(int)BonusType.SPECIAL] = new BonusInfo(BonusType.SPECIAL, "Special", 5, 120,
		                                                  0f, 0.8f, Color.white, Color.white,
		                                                  "SOME MONKEYS HAVE A SPECIAL SECRET WEAPON...");
		
		bonusList[(int)BonusType.POISON] = new BonusInfo(BonusType.POISON,  "Poison", 6, 700,
		                                                 0.5f, 0.2f, Bonus.YELLOW, Bonus.ORANGE,
		                                                 "POISONS AN ENEMY FOR " + Poison.TURNS + ".");
		
		UpdateFrequencies();
	}
	
	/// <summary>
	/// No range check is made, so an id of 20 or more throws IndexOutOfRangeException, and an
	/// unfilled slot yields null.
	/// </summary>
	public BonusInfo GetBonusById(int id)
	{
		return bonusList[id];
	}
	
	/// <summary>
	/// Finishes as soon as the bonus class has started its own coroutine, so yielding on this does
	/// not wait for the effect; the bonus classes signal the end by posting OnActionComplete. A
	/// null moveData means this client computes the random outcome; otherwise the values come from
	/// the server's move data. Several bonus classes remove entries from allPlayers and some later
	/// clear it, so pass a list the caller can give up.
	/// </summary>
	public IEnumerator ApplyBonus(GameMode mode, BonusType bonusId, Arena arena, GamePlayer p,
								List<GamePlayer> allPlayers, ServerMoveData moveData)
	{
		BonusInfo bonusInfo = GetBonusById((int)bonusId);
		
		// The hint shows only in local mode, for the local player, with hints enabled in the game
		// settings, the hintsOn preference on (default 1) and the shownHint preference for this id
		// still 0 (default 0). A bonus with no table entry never shows one.
		if (mode == GameMode.LOCAL && bonusInfo != null && p.isMe &&
			GameSettings.instance.definition.areHintsEnabled &&
		    PlayerPrefs.GetInt("hintsOn", 1) == 1 &&
			PlayerPrefs.GetInt("shownHint" + bonusInfo.id, 0) == 0)
		{
			BonusInfoMenuParams parms = new BonusInfoMenuParams();
			parms.bonusInfo = bonusInfo;
			
			WindowManager2.GetInstance().OpenWindow("BonusInfoMenu", parms);
					
			// Polls once per frame until the window manager has no window open, so the bonus is
			// not applied while the hint is still on screen.
			while (WindowManager2.GetInstance().GetState() != WindowManagerState.EMPTY)
			{
				yield return null;
			}
		}
		
		// A type with no case here, such as EMPTY, applies nothing and the coroutine simply ends.
		switch (bonusId)
		{
		case BonusType.SHOCKWAVE:
			if (moveData == null)
			{
				Shockwave.ApplyLocal(p, allPlayers, arena);
			}
			else
			{
				Shockwave.ApplyFromServer(p, allPlayers, arena, moveData);
			}
			break;
		
		case BonusType.CLEANSE:
			if (moveData == null)
			{
				Cleanse.ApplyLocal(p, allPlayers);
			}
			else
			{
				Cleanse.ApplyFromServer(p, allPlayers);
			}
			break;
		
		case BonusType.VANISH:
			if (moveData == null)
			{
				Vanish.ApplyLocal(p);
			}
			else
			{
				Vanish.ApplyFromServer(p, moveData);
			}
			break;
		
		case BonusType.BERSERKER:
			if (moveData == null)
			{
				Berserker.ApplyLocal(p);
			}
			else
			{
				Berserker.ApplyFromServer(p, moveData);
			}
			break;
		
		case BonusType.SHIELD:
			if (moveData == null)
			{
				Shield.ApplyLocal(p);
			}
			else
			{
				Shield.ApplyFromServer(p, moveData);
			}
			break;
		
		case BonusType.HEALTH:
			if (moveData == null)
			{
				Health.ApplyLocal(p);
			}
			else
			{
				Health.ApplyFromServer(p, moveData);
			}
			break;
		
		case BonusType.MINE:
			if (moveData == null)
			{
				Mine.ApplyLocal(p, arena);
			}
			else
			{
				Mine.ApplyFromServer(p, arena, moveData);
			}
			break;
		
		case BonusType.SHOTGUN:
			if (moveData == null)
			{
				Shotgun.ApplyLocal(p, allPlayers, arena);
			}
			else
			{
				Shotgun.ApplyFromServer(p, allPlayers, arena, moveData);
			}
			break;
		
		case BonusType.METEOR:
			if (moveData == null)
			{
				Meteor.ApplyLocal(p, allPlayers);
			}
			else
			{
				Meteor.ApplyFromServer(p, allPlayers, moveData);
			}
			break;
		
		case BonusType.MACE:
			if (moveData == null)
			{
				Mace.ApplyLocal(p, allPlayers, arena);
			}
			else
			{
				Mace.ApplyFromServer(p, allPlayers, arena, moveData);
			}
			break;
		
		case BonusType.LIGHTNING:
			if (moveData == null)
			{
				Lightning.ApplyLocal(p, allPlayers);
			}
			else
			{
				Lightning.ApplyFromServer(p, allPlayers, moveData);
			}
			break;
		
		case BonusType.EXTRA_JUMP:
			if (moveData == null)
			{
				ExtraJump.ApplyLocal(p);
			}
			else
			{
				ExtraJump.ApplyFromServer(p, moveData);
			}
			break;
		
		case BonusType.SLEEP:
			if (moveData == null)
			{
				Sleep.ApplyLocal(p, allPlayers);
			}
			else
			{
				Sleep.ApplyFromServer(p, allPlayers, moveData);
			}
			break;

		case BonusType.POISON:
			if (moveData == null)
			{
				Poison.ApplyLocal(p, allPlayers);
			}
			else
			{
				Poison.ApplyFromServer(p, allPlayers, moveData);
			}
			break;
		
		case BonusType.SPECIAL:
			// handle this bonus differently depending on the monkey type
			MonkeyType monkeyType = p.character.monkeyType;
			
			if (monkeyType == MonkeyType.CHIMP)
			{
				// banana bombs
				if (moveData == null)
				{
					BananaBombs.ApplyLocal(p, allPlayers, arena);
				}
				else
				{
					BananaBombs.ApplyFromServer(p, allPlayers, arena, moveData);
				}
			}
			else if (monkeyType == MonkeyType.GORILLA)
			{
				// gorilla - gatling gun
				if (moveData == null)
				{
					GatlingGun.ApplyLocal(p, allPlayers);
				}
				else
				{
					GatlingGun.ApplyFromServer(p, allPlayers, moveData);
				}
			}
			else if (monkeyType == MonkeyType.ORANGUTAN)
			{
				// regenerating shield
				if (moveData == null)
				{
					RegenShield.ApplyLocal(p);
				}
				else
				{
					RegenShield.ApplyFromServer(p, moveData);
				}
			}
			else if (monkeyType == MonkeyType.BABOON)
			{
				// smackdown
				if (moveData == null)
				{
					Smackdown.ApplyLocal(p, allPlayers, arena);
				}
				else
				{
					Smackdown.ApplyFromServer(p, allPlayers, arena, moveData);
				}
			}
			else
			{
				// pass
				if (moveData == null)
				{
					Pass.ApplyLocal(p);
				}
				else
				{
					Pass.ApplyFromServer(p);
				}
			}
			break;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Sums weights over non-null slots; for example, three slots weighted 2400, 800 and 750 give a
	/// total of 3950.
	/// </summary>
	public void UpdateFrequencies()
	{
		totalFrequency = 0;
		
		for (int x = 0, count = bonusList.Length; x < count; x++)
		{
			BonusInfo bonus = bonusList[x];
			
			if (bonus != null)
			{
				totalFrequency += bonus.weight;
			}
		}
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the draw lies in 0 to total minus
	/// 1, and the walk returns the first slot whose running weight sum exceeds it. With slots
	/// weighted 2400 then 800, a draw of 2500 passes 2400 and stops at 3200, picking the second; a
	/// draw of 2399 picks the first. Null comes back only when no running sum exceeds the draw, as
	/// when every weight is zero.
	/// </summary>
	public BonusInfo GenerateRandomBonus()
	{
		int random = Random.Range(0, totalFrequency);
		int freq = 0;
		for (int x = 0, count = bonusList.Length; x < count; x++)
		{
			BonusInfo bonus = bonusList[x];
			
			if (bonus != null)
			{
				int weight = bonus.weight;
				freq += weight;
				
				if (random < freq)
				{
					// Looks the entry up again by its type, which yields the same entry whenever
					// the slot index matches the type.
					return bonusList[(int)bonus.type];
				}
			}
		}
		
		return null;
	}

	public void UpdateBonusLabel(BonusType type)
	{
		UpdateBonusLabel(GetBonusById((int)type));
	}

	/// <summary>
	/// Sets both gradient colours and the upper-cased title, then calls Commit so tk2d rebuilds the
	/// mesh. The type overload passes null here for an unfilled slot, which throws on the first
	/// field access.
	/// </summary>
	public void UpdateBonusLabel(BonusInfo bonus)
	{
		bonusLabel1.color = bonus.col1;
		bonusLabel1.color2 = bonus.col2;
		bonusLabel1.text = bonus.title.ToUpper();
		bonusLabel1.Commit();
	}
	
	public void UpdateBonusLabel(string label, Color col1, Color col2)
	{
		bonusLabel1.color = col1;
		bonusLabel1.color2 = col2;
		bonusLabel1.text = label.ToUpper();
		bonusLabel1.Commit();
	}
	
	/// <summary>
	/// Changes only the text, keeping whatever colours the last call set.
	/// </summary>
	public void UpdateBonusLabel(string label)
	{
		bonusLabel1.text = label.ToUpper();
		bonusLabel1.Commit();
	}

	/// <summary>
	/// Clears the text but keeps the colours for the next label.
	/// </summary>
	public void ResetBonusLabel()
	{
		bonusLabel1.text = string.Empty;
		bonusLabel1.Commit();
	}
}
