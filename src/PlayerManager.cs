/*
 * Builds the match's players in one of three ways (training, local AI or server data) and runs
 * each turn over them. Moves are set, then clamped to the board, then played as jobs whose joint
 * completion posts OnActionComplete. playerList holds living players and shrinks as they die,
 * deadPlayerList collects them in order of death, and playerByIdList keeps every created player by
 * slot. Tile drops raised by any character go to the arena and then to onMoveTilesDownComplete. A
 * Create method must store the arena before ValidateMoves or ApplyLocalMoves read it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerManager {

    public List<GamePlayer> playerList = new List<GamePlayer>();
    public List<GamePlayer> deadPlayerList = new List<GamePlayer>();
    public GamePlayer[] playerByIdList = new GamePlayer[NetConsts.MAX_PLAYERS];
    private Arena arena;
    private JobCollection moveJobs;

    public PlayerManager() {
    }

    public event Action onMoveTilesDownComplete;

    public void CreateTrainingPlayers(Arena arena) {
        // In training, slot 0 is always the local player. AI slots get the fixed training
        // intelligence.
        int myPlayerId = 0;
        this.arena = arena;
        for (int i = 0; i < NetConsts.MAX_PLAYERS; ++i) {
            GamePlayer player = new GamePlayer(i);
            player.die += OnPlayerDie;
            int id = i;
            if (i == myPlayerId) {
                player.CreateFromLocalData(PlayerProfile.GetInstance().username,
                    BMGameSettings.GetInstance().GetCurrentAvailableMonkey().GetCharData());
            }
            else {
                player.isAI = true;
                player.ai = AIIntelligence.TRAINING;
                // An AI gets a single-entry character array holding its slot index, unlike the
                // three-entry array the local player gets from GetCharData.
                player.CreateFromLocalData("ENEMY", new string[] {"" + id} );
            }
            player.character.onMoveTilesDown += OnMoveTilesDown;
            playerList.Add(player);
            playerByIdList[i] = player;
        }
    }

    public void CreateLocalPlayers(Arena arena, AIIntelligence ai) {
        // Random.Range with ints excludes the upper bound, so the local slot is from 0 to
        // MAX_PLAYERS-1.
        int myPlayerId = UnityEngine.Random.Range(0, NetConsts.MAX_PLAYERS);
        int count = 1;
        this.arena = arena;
        for (int i = 0; i < NetConsts.MAX_PLAYERS; ++i) {
            GamePlayer player = new GamePlayer(i);
            player.die += OnPlayerDie;
            // AI ids are offset by one from the slot and select both the MonkeyType name and the
            // character data. Example: with the local player in slot 2, the AIs in slots 0, 1 and
            // 3 use values 1, 2 and 4.
            int id = i + 1;
            if (i == myPlayerId) {
                player.CreateFromLocalData(PlayerProfile.GetInstance().username, BMGameSettings.GetInstance().GetCurrentAvailableMonkey().GetCharData());
            }
            else {
                player.isAI = true;
                player.ai = ai;
                string monkey = ((MonkeyType)(id)).ToString();
                player.CreateFromLocalData(monkey ,
                    new string[] {"" + id} );
                count++;
            }
            player.character.onMoveTilesDown += OnMoveTilesDown;
            playerList.Add(player);
            playerByIdList[i] = player;
        }
    }

    public void CreateServerPlayers(Arena arena, string[] playerData) {
        this.arena = arena;
        // Each entry is a comma-separated player record, and its index becomes the slot. Entries
        // must not outnumber NetConsts.MAX_PLAYERS, the length of playerByIdList.
        for (int i = 0, playerDataLen = playerData.Length; i < playerDataLen; ++i) {
            string thisPlayerDatum = playerData[i];
            GamePlayer player = new GamePlayer(i);
            player.die += OnPlayerDie;
            player.CreateFromServerData(thisPlayerDatum.Split(','));
            player.character.onMoveTilesDown += OnMoveTilesDown;
            playerList.Add(player);
            playerByIdList[i] = player;
        }
    }

    public void RemovePlayers() {
    }

    /// <summary>
    /// Reveals players one at a time: show the icon, wait 0.3 s, refresh and show the character,
    /// hide the icon, then wait 0.3 s. A final 0.5 s pause follows, so four players take 4 × 0.6 +
    /// 0.5 = 2.9 s. loadingIcons needs an entry for every living player.
    /// </summary>
    public IEnumerator ProcessCharacters(GameObject[] loadingIcons) {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            loadingIcons[i].SetActiveRecursively(true);
            yield return new WaitForSeconds(.3f);
            player.character.RefreshCharacter();
            player.character.ShowForIntro();
            loadingIcons[i].SetActiveRecursively(false);
            yield return new WaitForSeconds(.3f);
        }
        yield return new WaitForSeconds(.5f);
    }

    private void OnPlayerDie(GamePlayer doomedPlayer) {
        // Uses the count before removal. Of four players, the first to die gets 4 and the next
        // gets 3.
        doomedPlayer.finalPosition = playerList.Count;
        playerList.Remove(doomedPlayer);
        deadPlayerList.Add(doomedPlayer);
    }

    private void OnMoveTilesDown() {
        // The arena moves its tiles before listeners are told, so they see the moved board.
        arena.MoveTilesDown();
        if (onMoveTilesDownComplete!=null) {
            onMoveTilesDownComplete();
        }
    }

    public void ApplyTrainingMoves(Move move) {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            // Idle animations stop for every living player before moves are set.
            player.character.animManager.DisableIdles();
            if (player.isMe) {
                player.currentMove.x = move.x;
                player.currentMove.y = move.y;
            }
            else if (player.isAI) {

                // In training, each AI steps in a fixed direction set by its playerId: 1 moves +y,
                // 2 moves +x, 3 moves −x. Any other id keeps its previous move.
                switch(player.playerId) {
                    case 1:
                        player.currentMove.x = 0;
                        player.currentMove.y = 1;
                        break;
                    case 2:
                        player.currentMove.x = 1;
                        player.currentMove.y = 0;
                        break;
                    case 3:
                        player.currentMove.x = -1;
                        player.currentMove.y = 0;
                        break;
                }
            }
        }
    }

    public void ApplyLocalMoves(Move move) {
		int nPlayers = playerList.Count;
        foreach (GamePlayer player in playerList) {
            // Every AI precalculates its available tiles in this first pass before any AI calls
            // CalculateMove in the second.
            if (player.isAI) {
                player.PrecalculateAvailableTiles(arena);    
            }
        }
		for(int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            if (player.isMe) {
                player.currentMove.x = move.x;
                player.currentMove.y = move.y;
            }
            else if (player.isAI) {
                // Each AI gets its own copy of playerList, so changes CalculateMove makes to that
                // list do not reach the one being looped over.
                player.CalculateMove(arena, new List<GamePlayer>(playerList));
            }
        }
    }

    public void ApplyServerMoves(string[] moveData) {
		for (int i = 0, moveDataLen = moveData.Length; i < moveDataLen; ++i) {
            // Each entry is "userId,x,y". Example: "7,1,0" sets user 7's move to (1,0), while "7"
            // alone calls Die. Unknown or already dead user ids are skipped, because the lookup
            // searches living players only.
            string[] thisPlayerMove = moveData[i].Split(',');
            GamePlayer player = GetPlayerByUserId(int.Parse(thisPlayerMove[0]));
            if (player != null) {
                if (thisPlayerMove.Length == 3) {
                    player.currentMove.x = int.Parse(thisPlayerMove[1]);
                    player.currentMove.y = int.Parse(thisPlayerMove[2]);
                }
                else {
                    player.Die();    
                }
            }
        }
    }

    public void ValidateMoves() {
        int nPlayers = playerList.Count;
        for(int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];

            // Only the target tile is checked, and rows start at 1. Example: a player at (0,3)
            // moving (−1,0) wants x = −1, so the move becomes Move.zero.
            int desiredX = player.x + player.currentMove.x;
            int desiredY = player.y + player.currentMove.y;
            bool isOk = true;
            if (desiredX < 0 || desiredX >= arena.boardWidth) {
                isOk = false;
            }
            else if (desiredY < 1 || desiredY >= arena.boardHeight) {
                isOk = false;
            }
            if (!isOk) {
                player.currentMove = Move.zero;
            }
        }
    }

    public void ActivateMoves(Arena arena) {
		int nPlayers = playerList.Count;
        // The previous collection is unhooked before it is replaced, so its completion cannot post
        // a second OnActionComplete.
        if (moveJobs != null) {
            moveJobs.allJobsComplete -= OnMovesComplete;
        }
        moveJobs = new JobCollection();
        moveJobs.allJobsComplete += OnMovesComplete;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            // The target uses the already validated move. Each ActivateMove coroutine is wrapped
            // in a Job, and OnMovesComplete runs on the collection's allJobsComplete event.
            Vector2 tilePos = arena.GetTilePosition(player.x + player.currentMove.x, player.y + player.currentMove.y);

            Job job = Job.make(player.ActivateMove(tilePos));
            moveJobs.AddJob(job);

        }
    }

    public void Update() {
        if (moveJobs != null) {
            // Logs the pending job count on each call once any move collection exists.
            Debug.Log("^^^^^^^^^moveJobs._jobList.Count:" + moveJobs._jobList.Count);    
        }
        
    }

    private void OnMovesComplete() {
        Messenger.postMessage(GameMessageType.OnActionComplete);
    }

    public void DecrementBonuses() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            player.DecrementBonuses();
        }
    }

    public void ResetMaceChecks() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];            
            player.isCheckedMace = false;
        }        
    }

    public void ResetPoisonChecks() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];            
            player.isCheckedPoison = false;
        }        
    }

    public void UpdatePlayerPositions(Arena arena) {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            Vector2 tilePos = arena.GetTilePosition(player.x, player.y);
            // Snaps each character to its tile at the fixed height GamePlayer.floorY. The arena's
            // 2D tile position maps x to world x and y to world z.
            player.character.transform.position = new Vector3(tilePos.x, GamePlayer.floorY, tilePos.y);
        }
    }

    /// <summary>
    /// Searches living players only, so a dead player's id gives null even though playerByIdList
    /// still holds that player.
    /// </summary>
    public GamePlayer GetPlayerByPlayerId(int playerId) {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            if (player.playerId == playerId) {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Like GetPlayerByPlayerId, this matches against userId and skips dead players.
    /// </summary>
    public GamePlayer GetPlayerByUserId(int userId) {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            if (player.userId == userId) {
                return player;
            }
        }
        return null;
    }
        
    /// <summary>
    /// Returns true when no living player's animManager is animating. An empty list also gives
    /// true.
    /// </summary>
    public bool AreAllPlayersStill() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            if (player.character.animManager.isAnimating) {
                return false;
            }
        }
        return true;
    }

    public void EnableIntroCameras() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            // The camera index is the player's position in playerList, which changes as players
            // die or are sorted.
            player.character.EnableIntroCamera(i);
        }
    }

    public void DisableIntroCameras() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            player.character.animManager.DisableIdles();
            player.character.DisableIntroCamera();
        }
    }

    public void DestroyIntroCameras() {
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
            GamePlayer player = playerList[i];
            player.character.animManager.DisableIdles();
            player.character.DestroyIntroCamera();
        }
    }

    public void SortPlayersByHealth() {
        // Sorts by ascending health, breaking ties by lower playerId, because List.Sort is not
        // stable. Example: healths 5, 3, 5 with ids 0, 1, 2 sort to ids 1, 0, 2.
        playerList.Sort(delegate(GamePlayer p1, GamePlayer p2) {
            if (p1.health == p2.health) {
                return  p1.playerId.CompareTo(p2.playerId);
            }
            return p1.health.CompareTo(p2.health);
        });
        int nPlayers = playerList.Count;
        for (int i = 0; i < nPlayers; ++i) {
        }
    }

    public void DebugPlayers() {
        string playerStr = string.Empty;
        for (int i = 0; i < playerList.Count; ++i) {
            GamePlayer player = playerList[i];
            // Each player appears as username(playerId):health, for example "YOU(0):10, ".
            playerStr += player.username + "(" + player.playerId + "):" + player.health + ", ";
        }
        Debug.Log("PLAYERS: " + playerStr);
    }

    public void HidePlayerBodies() {
        for (int i = 0; i < playerList.Count; ++i) {
            GamePlayer player = playerList[i];
            player.character.HideForIntro();
        }
    }

    public void InitChars() {
        for (int i = 0; i < playerList.Count; ++i) {
            GamePlayer player = playerList[i];
        }
    }

    public void UpdateNameLabels() {
        for (int i = 0; i < playerList.Count; ++i) {
            GamePlayer player = playerList[i];
            player.character.UpdateNameLabel();
        }
    }
}
