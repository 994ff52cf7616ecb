using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Root script of the "Game" scene: sets the board and the players up for the chosen mode, plays
/// the intro, runs each turn (selection, moves, battle-offs, maces, poison, tile bonuses), records
/// the local player's match achievements and opens the end windows. Every step that posts
/// OnActionComplete is waited on before the next one.
/// </summary>
public class GameScene : MonoBehaviour {

	public Arena arena;
	public Scoreboard scoreboard;
	public int localTurnSeconds = 5;

	/// <summary>
	/// Some paths never post OnActionComplete (an unknown server target, for one), so a step gives
	/// up after this many seconds.
	/// </summary>
	private const float ACTION_TIMEOUT = 15f;

	private GameState state = GameState.LOADING;
	private GameMode mode;
	private PlayerManager playerManager;
	private Move pendingMove = Move.zero;
	private bool isSelecting;
	private bool isActionPending;
	private bool isTurnRunning;
	private GameOverMenuParams serverResult;

	// What the match tells of the local player's achievements, recorded queued for GameOverMenu.
	private int turn;
	private GamePlayer striker;
	private BonusType strikeWeapon;
	private int strikeKills;
	private AchievementType? lastKillWin;
	private int lowestHealth = 100;
	private int hiddenTurns;

	IEnumerator Start() {
		Time.timeScale = 1;
		mode = GameModeSettings.mode;
		// The players are matched to the profile afresh; the last match's one must not linger.
		GamePlayer.me = null;
		Messenger.addListener(GameMessageType.OnActionComplete, OnActionComplete);
		scoreboard.onTimerComplete += OnSelectionTimeUp;
		BMSmartFoxManager.gameInited += OnGameInited;
		BMSmartFoxManager.onStartNextTurn += BeginSelection;
		BMSmartFoxManager.onProcessTurn += OnProcessTurn;
		BMSmartFoxManager.onMultiGameOver += OnMultiGameOver;
		BMSmartFoxManager.onConnectionLost += OnConnectionLost;

		// Arena.Start draws the tiles and each Tile.Start clears its bonus, so the board is set
		// up a frame later.
		yield return null;
		ForEachTile(delegate(Tile tile) { tile.onSelected += OnTileSelected; });
		playerManager = new PlayerManager();

		BMSmartFoxManager sfm = BMSmartFoxManager.GetInstance();
		if (mode == GameMode.SERVER) {
			sfm.Connect();
			yield break;
		}
		Destroy(sfm.loadingLabel.transform.parent.gameObject);
		if (mode == GameMode.TRAINING) {
			arena.SetInitTrainingTiles();
			playerManager.CreateTrainingPlayers(arena);
		} else {
			arena.SetInitLocalTiles();
			playerManager.CreateLocalPlayers(arena, GameModeSettings.currentAILevel.ai);
		}
		yield return StartCoroutine(Intro());
		BeginSelection(localTurnSeconds);
	}

	void OnDestroy() {
		Messenger.removeListener(GameMessageType.OnActionComplete, OnActionComplete);
		scoreboard.onTimerComplete -= OnSelectionTimeUp;
		BMSmartFoxManager.gameInited -= OnGameInited;
		BMSmartFoxManager.onStartNextTurn -= BeginSelection;
		BMSmartFoxManager.onProcessTurn -= OnProcessTurn;
		BMSmartFoxManager.onMultiGameOver -= OnMultiGameOver;
		BMSmartFoxManager.onConnectionLost -= OnConnectionLost;
		ForEachTile(delegate(Tile tile) { tile.onSelected -= OnTileSelected; });
	}

	void Update() {
		scoreboard.CustomUpdate();
	}

	private void ForEachTile(Action<Tile> action) {
		for (int x = 0; x < arena.boardWidth; x++) {
			for (int y = 1; y < arena.boardHeight; y++) {
				if (arena.tiles[x, y] != null) action(arena.tiles[x, y]);
			}
		}
	}

	private void OnActionComplete() {
		isActionPending = false;
	}

	/// <summary>
	/// Starts a step and waits until it posts OnActionComplete.
	/// </summary>
	private IEnumerator Act(Action step) {
		isActionPending = true;
		step();
		float giveUp = Time.time + ACTION_TIMEOUT;
		while (isActionPending && Time.time < giveUp) {
			yield return null;
		}
	}

	private bool IsAlive(GamePlayer p) {
		return p != null && playerManager.playerList.Contains(p);
	}

	private IEnumerator Intro() {
		state = GameState.INTRO;
		// BMonkey.Start populates each character first.
		yield return null;
		List<GamePlayer> players = playerManager.playerList;
		scoreboard.SetPlayers(players);
		foreach (GamePlayer p in players) {
			p.die += OnPlayerDie;
		}
		if (GamePlayer.me != null) {
			GamePlayer.me.updateHealth += delegate(int health) { lowestHealth = Mathf.Min(lowestHealth, health); };
		}
		if (mode != GameMode.TRAINING) {
			playerManager.HidePlayerBodies();
			playerManager.EnableIntroCameras();
		}
		GameObject[] icons = new GameObject[players.Count];
		for (int i = 0; i < icons.Length; i++) {
			icons[i] = scoreboard.playerDispList[i].loadingIcon;
		}
		yield return StartCoroutine(playerManager.ProcessCharacters(icons));
		playerManager.DestroyIntroCameras();
		playerManager.UpdatePlayerPositions(arena);
		CameraManager.GetInstance().ResetCamera();
		// The opening rows drop in one at a time, leaving row y with opening row y.
		for (int row = 2; row >= 0; row--) {
			arena.MoveInitTiles(row);
			yield return new WaitForSeconds(0.3f);
		}
		state = GameState.PLAY;
	}

	//----------------------------------------------------
	// SELECTION
	//----------------------------------------------------

	/// <summary>
	/// Lights the tiles the local player can jump to, with its own tile (stay) selected. Training
	/// has no timer: the first tap ends the selection.
	/// </summary>
	private void BeginSelection(int seconds) {
		pendingMove = Move.zero;
		isSelecting = true;
		GamePlayer me = GamePlayer.me;
		bool canMove = IsAlive(me) && !me.HasBonus(BonusType.SLEEP);
		if (canMove) {
			arena.HighlightSelectableTiles(me.x, me.y, me.GetMoveRange(), true);
			arena.SetSelectedTile(arena.tiles[me.x, me.y]);
			arena.ToggleOverheadCam(true);
		}
		if (mode != GameMode.TRAINING) {
			scoreboard.StartTimer(seconds);
		} else if (!canMove) {
			EndSelection();
		}
	}

	/// <summary>
	/// Tile raises onSelected after making itself the arena's selected tile; the tapped tile is
	/// where the player lands.
	/// </summary>
	private void OnTileSelected() {
		if (!isSelecting) return;
		GamePlayer me = GamePlayer.me;
		Move pos = arena.GetSelectedTile().GetPos();
		pendingMove = new Move(pos.x - me.x, pos.y - me.y);
		if (mode == GameMode.SERVER) {
			BMSmartFoxManager.GetInstance().SendMoveData(pendingMove, me.dir);
		} else if (mode == GameMode.TRAINING) {
			EndSelection();
		}
	}

	private void OnSelectionTimeUp() {
		EndSelection();
	}

	private void EndSelection() {
		if (!isSelecting) return;
		isSelecting = false;
		arena.DisableAllTiles(true);
		arena.ToggleOverheadCam(false);
		// In SERVER mode the turn arrives as "pT".
		if (mode != GameMode.SERVER) {
			StartCoroutine(LocalTurn());
		}
	}

	//----------------------------------------------------
	// TURNS
	//----------------------------------------------------

	private IEnumerator LocalTurn() {
		turn++;
		arena.PrepareToMoveTilesDownLocal();
		if (mode == GameMode.TRAINING) {
			playerManager.ApplyTrainingMoves(pendingMove);
		} else {
			playerManager.ApplyLocalMoves(pendingMove);
		}
		yield return StartCoroutine(Moves());
		yield return StartCoroutine(BattleOffs(RollBattleOffs()));

		// Lowest health acts first.
		playerManager.ResetMaceChecks();
		playerManager.ResetPoisonChecks();
		playerManager.SortPlayersByHealth();
		GamePlayer p;
		while ((p = playerManager.playerList.Find(delegate(GamePlayer o) { return o.HasBonus(BonusType.MACE) && !o.isCheckedMace; })) != null) {
			p.isCheckedMace = true;
			Strike(p, BonusType.MACE);
			yield return StartCoroutine(Act(delegate() { Mace.ApplyPreLocal(p, new List<GamePlayer>(playerManager.playerList), arena); }));
		}
		while ((p = playerManager.playerList.Find(delegate(GamePlayer o) { return o.HasBonus(BonusType.POISON) && !o.isCheckedPoison; })) != null) {
			p.isCheckedPoison = true;
			Strike(playerManager.playerByIdList[((Poison)p.GetBonus(BonusType.POISON)).strikerId], BonusType.POISON);
			yield return StartCoroutine(Act(delegate() { Poison.ApplyPreLocal(p, (Poison)p.GetBonus(BonusType.POISON)); }));
		}
		// Sleepers get their tile's bonus too.
		foreach (GamePlayer player in new List<GamePlayer>(playerManager.playerList)) {
			BonusInfo bonus = arena.tiles[player.x, player.y].bonus;
			if (IsAlive(player) && bonus != null && bonus.type != BonusType.EMPTY) {
				yield return StartCoroutine(TakeBonus(player, bonus.type, null));
			}
		}
		DecrementBonuses();
		// A sleeper holds its Sleep pose (OnSleepLoop stops the clip), so it never counts as still.
		while (!playerManager.AreAllPlayersStill() && !playerManager.playerList.Exists(delegate(GamePlayer o) { return o.HasBonus(BonusType.SLEEP); })) {
			yield return null;
		}

		GamePlayer me = GamePlayer.me;
		if (mode == GameMode.TRAINING && !IsAlive(me)) {
			// A lost training match starts again.
			state = GameState.QUIT;
			SceneLoader.GetInstance().LoadScene("Game");
		} else if (!IsAlive(me) || playerManager.playerList.Count <= 1) {
			StartCoroutine(GameOver(null));
		} else {
			BeginSelection(localTurnSeconds);
		}
	}

	/// <summary>
	/// Checks and plays the jumps; the first landing jump shifts the board, and MoveTilesDown
	/// covers a turn in which nobody jumped.
	/// </summary>
	private IEnumerator Moves() {
		Strike(null, BonusType.EMPTY);
		playerManager.ValidateMoves();
		yield return StartCoroutine(Act(delegate() { playerManager.ActivateMoves(arena); }));
		arena.MoveTilesDown();
		arena.DisableAllTiles(false);
	}

	/// <summary>
	/// Empties the player's tile (Reset keeps it as oldBonus, which Mine restores) and applies its
	/// bonus. Handlers change the list they are given, so each gets a copy.
	/// </summary>
	private IEnumerator TakeBonus(GamePlayer p, BonusType type, ServerMoveData moveData) {
		BonusManager bm = BonusManager.GetInstance();
		Strike(p, type);
		arena.tiles[p.x, p.y].Reset();
		bm.UpdateBonusLabel(type);
		List<GamePlayer> players = new List<GamePlayer>(playerManager.playerList);
		yield return StartCoroutine(Act(delegate() { StartCoroutine(bm.ApplyBonus(mode, type, arena, p, players, moveData)); }));
		bm.ResetBonusLabel();
		CameraManager.GetInstance().ResetCamera();
	}

	/// <summary>
	/// Living players sharing a tile take the seats around it and roll; rolls in a group differ,
	/// so there is always one winner.
	/// </summary>
	private List<BattleOffData> RollBattleOffs() {
		List<BattleOffData> list = new List<BattleOffData>();
		List<GamePlayer> players = playerManager.playerList;
		foreach (GamePlayer p in players) {
			List<GamePlayer> group = players.FindAll(delegate(GamePlayer o) { return o.x == p.x && o.y == p.y; });
			if (group.Count < 2 || group[0] != p) continue;
			List<int> rolls = new List<int>();
			for (int i = 0; i < group.Count; i++) {
				int roll;
				do {
					roll = UnityEngine.Random.Range(0, 6);
				} while (rolls.Contains(roll));
				rolls.Add(roll);
				list.Add(new BattleOffData { player = group[i], pos = i, roll = roll });
			}
		}
		return list;
	}

	/// <summary>
	/// Each group rolls its dice; the highest roll stays and throws each other player off the tile:
	/// a shove across (seats 0 and 3, 1 and 2 face each other), else a punch to the side. The
	/// character's OnPushedOffTile event moves and hurts the loser.
	/// </summary>
	private IEnumerator BattleOffs(List<BattleOffData> battleOffs) {
		while (battleOffs.Count > 0) {
			BattleOffData first = battleOffs[0];
			List<BattleOffData> group = battleOffs.FindAll(delegate(BattleOffData d) { return d.player.x == first.player.x && d.player.y == first.player.y; });
			battleOffs.RemoveAll(delegate(BattleOffData d) { return group.Contains(d); });
			BattleOffData winner = first;
			List<Coroutine> dice = new List<Coroutine>();
			foreach (BattleOffData d in group) {
				d.player.MoveToBattleOffPos(d.pos);
				dice.Add(StartCoroutine(d.player.character.RollDie(d.roll)));
				if (d.roll > winner.roll) winner = d;
			}
			foreach (Coroutine die in dice) {
				yield return die;
			}
			foreach (BattleOffData d in group) {
				if (d.player == GamePlayer.me && mode != GameMode.TRAINING) CountBattleOff(d == winner);
			}
			Strike(winner.player, BonusType.EMPTY);
			BMonkey character = winner.player.character;
			foreach (BattleOffData d in group) {
				if (d == winner) continue;
				if (d.pos + winner.pos == 3) {
					yield return StartCoroutine(character.Shove(d.player));
				} else if (Vector3.Dot(character.transform.right, d.player.character.transform.position - character.transform.position) > 0) {
					yield return StartCoroutine(character.PunchRight(d.player));
				} else {
					yield return StartCoroutine(character.PunchLeft(d.player));
				}
				while (d.player.character.animManager.isAnimating) {
					yield return null;
				}
			}
			foreach (BattleOffData d in group) {
				d.player.character.HideDie();
			}
			yield return StartCoroutine(character.WalkToCentreOfTile());
		}
	}

	//----------------------------------------------------
	// SERVER
	//----------------------------------------------------

	private void OnGameInited(int[] board, string[] players, int special, string specialMessage) {
		StartCoroutine(ServerStart(board, players));
	}

	private IEnumerator ServerStart(int[] board, string[] players) {
		arena.SetInitServerTiles(board);
		playerManager.CreateServerPlayers(arena, players);
		// A server match costs one energy; the lite build counts its own matches instead.
		PlayerProfile profile = PlayerProfile.GetInstance();
		if (!Jungle.GetInstance().isLite && !profile.IsInfiniteEnergy()) {
			profile.energy.SpendAmount(1);
		}
		yield return StartCoroutine(Intro());
		BMSmartFoxManager.GetInstance().SendStartGame();
	}

	private void OnProcessTurn(int[] board, string[] moves, string[] playout, string[] battleOffs, string[] debugData) {
		StartCoroutine(ServerTurn(board, moves, playout, battleOffs, debugData));
	}

	/// <summary>
	/// Plays a turn the server has worked out. A playout entry is "playerId,bonusId,values...", a
	/// battle-off "playerId,seat,roll", a resync entry the GetDebugData form.
	/// </summary>
	private IEnumerator ServerTurn(int[] board, string[] moves, string[] playout, string[] battleOffs, string[] debugData) {
		turn++;
		isTurnRunning = true;
		isSelecting = false;
		arena.DisableAllTiles(false);
		arena.PrepareToMoveTilesDown(board);
		playerManager.ApplyServerMoves(moves);
		yield return StartCoroutine(Moves());

		List<BattleOffData> list = new List<BattleOffData>();
		foreach (string entry in battleOffs) {
			string[] f = entry.Split(',');
			list.Add(new BattleOffData { player = playerManager.playerByIdList[int.Parse(f[0])], pos = int.Parse(f[1]), roll = int.Parse(f[2]) });
		}
		yield return StartCoroutine(BattleOffs(list));

		foreach (string entry in playout) {
			string[] f = entry.Split(',');
			ServerMoveData md = new ServerMoveData { playerId = int.Parse(f[0]), bonusId = int.Parse(f[1]), data = new string[f.Length - 1] };
			Array.Copy(f, 1, md.data, 0, md.data.Length);
			GamePlayer p = playerManager.playerByIdList[md.playerId];
			List<GamePlayer> players = new List<GamePlayer>(playerManager.playerList);
			if (md.bonusId == (int)BonusType.MACE_PRE) {
				Strike(p, BonusType.MACE);
				yield return StartCoroutine(Act(delegate() { Mace.ApplyPreFromServer(p, players, arena, md); }));
			} else if (md.bonusId == (int)BonusType.POISON_PRE) {
				// A replayed tick credits no one.
				Strike(null, BonusType.POISON);
				yield return StartCoroutine(Act(delegate() { Poison.ApplyPreFromServer(p, md); }));
			} else {
				yield return StartCoroutine(TakeBonus(p, (BonusType)md.bonusId, md));
			}
		}
		DecrementBonuses();
		foreach (string entry in debugData) {
			playerManager.playerByIdList[int.Parse(entry.Split(',')[0])].ValidateServerData(entry);
		}
		BMSmartFoxManager.GetInstance().SendAnimComplete();
		isTurnRunning = false;
		if (serverResult != null) {
			StartCoroutine(GameOver(serverResult));
		}
	}

	private void OnMultiGameOver(int oldRating, int newRating, int streak, int finalPosition, int isLowestRankedWin, int xp, int coins, int pointsMultiplier, int gems) {
		serverResult = new GameOverMenuParams {
			gameMode = GameMode.SERVER, pos = finalPosition, coins = coins, gems = gems,
			oldRating = oldRating, newRating = newRating, streak = streak, xp = xp, pointsMultiplier = pointsMultiplier
		};
		// A result arriving during a playout waits for its end.
		if (!isTurnRunning) {
			StartCoroutine(GameOver(serverResult));
		}
	}

	/// <summary>
	/// The end menus disconnect as well, so a lost connection after the end is no error.
	/// </summary>
	private void OnConnectionLost(string reason) {
		if (state == GameState.COMPLETE || state == GameState.QUIT) return;
		state = GameState.QUIT;
		WindowManager2.GetInstance("Alerts").OpenWindow("AlertMenu", new AlertMenuParams() {
			text = "Uh oh, lost the connection to the game. Please try again in a bit!",
			okFunc = delegate() { SceneLoader.GetInstance().LoadScene("Cave"); }
		});
	}

	//----------------------------------------------------
	// GAME OVER
	//----------------------------------------------------

	/// <summary>
	/// Celebrates the winner, gains the played monkey's XP and opens the result window, after
	/// MonkeyLevelUpMenu when the monkey reached a new level. The result window pays coins, gems
	/// and energy itself; training pays through TrainingCompleteMenu.
	/// </summary>
	private IEnumerator GameOver(GameOverMenuParams result) {
		if (state == GameState.COMPLETE) yield break;
		state = GameState.COMPLETE;
		isSelecting = false;
		GamePlayer me = GamePlayer.me;
		if (playerManager.playerList.Count == 1) {
			GamePlayer winner = playerManager.playerList[0];
			winner.finalPosition = 1;
			winner.character.soundManager.PlayClip(BonusManager.GetInstance().winSound);
			yield return StartCoroutine(winner.character.Celebrate());
		}

		if (mode == GameMode.TRAINING) {
			PlayerPrefs.SetInt("trainingComplete", 1);
			PlayerPrefs.Save();
			WindowManager2.GetInstance().OpenWindow("TrainingCompleteMenu");
			yield break;
		}

		if (result == null) {
			AILevel level = GameModeSettings.currentAILevel;
			int pos = me.finalPosition;
			result = new GameOverMenuParams { gameMode = mode, pos = pos, xp = level.xpRewards[pos - 1], coins = level.coinRewards[pos - 1], pointsMultiplier = 1 };
			// The challenge menu shows the settings' rewards, so they win where present.
			SingleReward[] rewards = GameSettings.instance.definition.singleRewards;
			int lvl = Array.IndexOf(Jungle.GetInstance().aiLevels, level);
			if (rewards != null && lvl >= 0 && lvl < rewards.Length && rewards[lvl] != null) {
				result.coins = new int[] { rewards[lvl].amount1, rewards[lvl].amount2, rewards[lvl].amount3, rewards[lvl].amount4 }[pos - 1];
			}
		}
		if (result.pos == 1) {
			RecordWin(me);
		}
		result.monkeyTexture = me.character.mainTexture;

		MonkeyProfile played = BMGameSettings.GetInstance().GetCurrentAvailableMonkey();
		int oldLevel = Jungle.GetInstance().GetXPLevel(played.xp);
		played.GainXP(result.xp);

		string window = "GameOverMenu";
		Window2Params param = result;
		if (Jungle.GetInstance().isLite) {
			window = "GameOverLiteMenu";
			param = new GameOverLiteMenuParams { gameMode = result.gameMode, pos = result.pos, monkeyTexture = result.monkeyTexture, pointsMultiplier = result.pointsMultiplier };
		}
		WindowManager2 wm = WindowManager2.GetInstance();
		if (Jungle.GetInstance().GetXPLevel(played.xp) > oldLevel) {
			// The level-up window closes itself before okFunc runs, so the result window is queued.
			wm.OpenWindow("MonkeyLevelUpMenu", new MonkeyLevelUpMenuParams {
				monkey = me.character,
				okFunc = delegate() { WindowManager2.GetInstance().QueueWindow(window, param); }
			});
		} else {
			wm.OpenWindow(window, param);
		}
	}

	//----------------------------------------------------
	// ACHIEVEMENTS
	//----------------------------------------------------

	/// <summary>
	/// Queued, so GameOverMenu shows them; training records none, as it ends in TrainingCompleteMenu.
	/// </summary>
	private void Record(AchievementType type) {
		if (mode != GameMode.TRAINING) {
			AchievementManager.GetInstance().RecordAchievement(type, true);
		}
	}

	/// <summary>
	/// A step in which striker acts with weapon begins, so a death in it is striker's kill.
	/// </summary>
	private void Strike(GamePlayer striker, BonusType weapon) {
		this.striker = striker;
		strikeWeapon = weapon;
		strikeKills = 0;
	}

	/// <summary>
	/// The local player's kills in one move, and whether the match's last kill is theirs, with
	/// which weapon.
	/// </summary>
	private void OnPlayerDie(GamePlayer doomed) {
		GamePlayer me = GamePlayer.me;
		lastKillWin = null;
		if (doomed == me && turn == 1) {
			Record(AchievementType.EARLY_BATH);
		}
		if (striker != me || doomed == me) return;
		strikeKills++;
		Record(strikeKills == 1 ? AchievementType.FIRST_KILL : strikeKills == 2 ? AchievementType.DOUBLE_KILL : AchievementType.TRIPLE_KILL);
		lastKillWin = WeaponWin(strikeWeapon, me.character.monkeyType);
	}

	private static AchievementType? WeaponWin(BonusType weapon, MonkeyType monkey) {
		switch (weapon) {
		case BonusType.SHOCKWAVE: return AchievementType.SHOCKWAVE_WIN;
		case BonusType.SHOTGUN: return AchievementType.SHOTGUN_WIN;
		case BonusType.MACE: return AchievementType.MACE_WIN;
		case BonusType.LIGHTNING: return AchievementType.LIGHTNING_WIN;
		case BonusType.METEOR: return AchievementType.METEOR_WIN;
		case BonusType.SPECIAL:
			// The special weapon is the monkey's own, as BonusManager.ApplyBonus picks it.
			if (monkey == MonkeyType.CHIMP) return AchievementType.BANANA_BOMBS_WIN;
			if (monkey == MonkeyType.GORILLA) return AchievementType.GATLING_GUN_WIN;
			if (monkey == MonkeyType.BABOON) return AchievementType.SMACKDOWN_WIN;
			break;
		}
		return null;
	}

	/// <summary>
	/// The local player's battle-offs in a row, kept across matches: won above zero, lost below.
	/// </summary>
	private void CountBattleOff(bool won) {
		DefaultedPlayerPrefInt streak = new DefaultedPlayerPrefInt("battleOffStreak", 0);
		streak.current = won ? Mathf.Max(streak, 0) + 1 : Mathf.Min(streak, 0) - 1;
		if (streak >= 5) {
			Record(AchievementType.LUCKY_STREAK);
		} else if (streak <= -5) {
			Record(AchievementType.UNLUCKY_STREAK);
		}
	}

	/// <summary>
	/// Counts the local player's turns in hiding, then takes a turn off every bonus.
	/// </summary>
	private void DecrementBonuses() {
		hiddenTurns = IsAlive(GamePlayer.me) && GamePlayer.me.HasBonus(BonusType.VANISH) ? hiddenTurns + 1 : 0;
		if (hiddenTurns >= 10) {
			Record(AchievementType.NINJA);
		}
		playerManager.DecrementBonuses();
	}

	private void RecordWin(GamePlayer me) {
		// Below 5% of the full 100 health.
		if (lowestHealth < 5) {
			Record(AchievementType.COMEBACK_KING);
		}
		if (me.healthAdded == 0) {
			Record(AchievementType.SURVIVOR);
		}
		int higher = 0;
		foreach (GamePlayer o in playerManager.playerByIdList) {
			if (o != null && o != me && o.rank != null && me.rank != null && o.rank.id > me.rank.id) higher++;
		}
		if (higher >= 3) {
			Record(AchievementType.UNDERDOG);
		}
		if (lastKillWin != null) {
			Record(lastKillWin.Value);
		}
	}
}
