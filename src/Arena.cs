/*
 * Owns the battle board: a preview row 0 that shows incoming bonuses and five playable rows, all
 * built by DrawTiles into the tiles grid. Each move shifts every bonus down one row and fills row
 * 0 from newRowTileIds. Those ids come from local random rolls, from ids the caller supplies, or
 * from the stored opening rows in initTileIds. Selection helpers highlight and clear playable
 * tiles, and a second camera zooms to an overhead view of the board and back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arena : MonoBehaviour {

	public int boardWidth = 13;
	public int boardHeight = 6;

	public GameObject tile;
	public GameObject previewTile;
	[HideInInspector]
	public Tile[,] tiles = new Tile[13,6];
	private Tile curSelectedTile;

	public Transform[] portholes;
	
	private static Arena instance;
	
	/// <summary>
	/// Bonus ids for the next row 0, consumed by MoveTilesDown2.
	/// </summary>
	private int[] newRowTileIds = new int[13];
	/// <summary>
	/// Set by either Prepare method and cleared by MoveTilesDown, so each preparation causes at
	/// most one shift.
	/// </summary>
	private bool isMoveNext = false;
	/// <summary>
	/// Opening bonus ids, indexed [column, row]. One of the SetInit methods fills them, and
	/// MoveInitTiles and ApplyInitTiles read them.
	/// </summary>
	private int[,] initTileIds = new int[13,6];
	
	public AudioClip moveTilesSound;

	public Camera tileSelectCam;
	private Vector3 tileSelectPos;
	private Vector3 tileSelectRot;
	
	void Awake () {
		if (instance == null) {
			instance = this;
		}
		// Stores the overhead camera's starting pose as its zoom-in target before any tween moves
		// it.
		tileSelectPos = tileSelectCam.transform.position;
		tileSelectRot = tileSelectCam.transform.rotation.eulerAngles;
	}
	
	void OnDestroy() {
		// Clearing the static lets an arena in a later scene register itself.
		instance = null;
	}

	// Use this for initialization
	void Start () {
		DrawTiles();
	}
	
	public static Arena GetInstance()
	{
		if (instance == null) {
			GameObject obj = new GameObject("Arena");
			instance = obj.AddComponent<Arena>();
		}
		return instance;
	}
	
	[ContextMenu("DrawTiles")]
	public void DrawTiles() {
		
		float scaleTile = 0.87f;
		float tileSpreadX = 1.51f;
		float tileSpreadY = 1.5f;
		float tileSpreadZ = 1.5f;

		// Draw Top Tiles
		for (int i = 0; i < boardWidth; i++) {
			// Preview tiles sit in a line along x at z 0: column 0 is at x 0.083, and each next
			// column is 1.51 further negative.
			GameObject obj = (GameObject)Instantiate(previewTile, new Vector3(-i * tileSpreadX + 0.083f, 0.0f, 0), Quaternion.Euler(270, 0, 0));
			// When this runs from the context menu outside play mode, the created objects and all
			// their children are marked static.
			if (!Application.isPlaying) {
				obj.isStatic = true;
				Transform[] transforms = obj.GetComponentsInChildren<Transform>();
				for (int j = 0; j < transforms.Length; j++) {
					transforms[j].gameObject.isStatic = true;
				}
			}
			obj.transform.parent = gameObject.transform;
			tiles[i, 0] = obj.GetComponent<Tile>();
			tiles[i, 0].Init(this, new Move(i, 0));
		}

		int selectMode = 1;
		for (int i = 0; i < boardWidth; i++) {
			for (int j = 1; j < boardHeight; j++) {
				// Playable tiles are centred on the arena. x is -(i-6)*1.5, so column 6 sits at 0
				// and column 0 at 9. z is (j-3)*1.5, so row 1 sits at -3 and row 5 at 3.
				GameObject obj = (GameObject)Instantiate(tile, new Vector3(-(i-6) * tileSpreadY, 0.7f*0.1f, (j-3) * tileSpreadZ), Quaternion.Euler(270, 0, 0 + Random.Range(0,0) * 90));
				if (!Application.isPlaying) {
					obj.isStatic = true;
					Transform[] transforms = obj.GetComponentsInChildren<Transform>();
					for (int k = 0; k < transforms.Length; k++) {
						transforms[k].gameObject.isStatic = true;
					}
				}
				obj.transform.localScale = new Vector3(scaleTile, scaleTile, scaleTile);
				obj.transform.parent = gameObject.transform;
				tiles[i, j] = obj.GetComponent<Tile>();
				tiles[i, j].selectMode = selectMode;
				tiles[i, j].Init(this, new Move(i, j));
			}
		}
	}
	
	/// <summary>
	/// Assigns a fresh random bonus to each preview tile's bonus field without calling UpdateTile,
	/// and returns the bonuses in column order.
	/// </summary>
	public BonusInfo[] GenerateTopRow() {
		BonusInfo[] bonuses = new BonusInfo[boardWidth];
		for (int i = 0; i < boardWidth; i++) {
			Tile tile = tiles[i, 0];
			SetRandomBonus(tile);
			bonuses[i] = tile.bonus;
		}
		return bonuses;
	}
	
	public void SetRandomBonus(Tile tile) {
		tile.bonus = BonusManager.GetInstance().GenerateRandomBonus();
	}

	public void PrepareToMoveTilesDownLocal() {
		isMoveNext = true;
		for (int i = 0; i < boardWidth; i++) {
			newRowTileIds[i] = BonusManager.GetInstance().GenerateRandomBonus().id;
		}
	}
	
	/// <summary>
	/// Keeps a reference to the caller's array, and that array's length sets how many row 0 tiles
	/// the next shift updates.
	/// </summary>
	public void PrepareToMoveTilesDown(int[] tileIds) {
		isMoveNext = true;
		newRowTileIds = tileIds;
	}
	
	/// <summary>
	/// Returns the previous tile to SELECTABLE before marking the new one SELECTED.
	/// </summary>
	public void SetSelectedTile(Tile tile) {
		if (curSelectedTile != null) {
			curSelectedTile.UpdateSide(TileSideType.SELECTABLE);
		}
		tile.UpdateSide(TileSideType.SELECTED);
		curSelectedTile = tile;
	}
	
	/// <summary>
	/// Covers the square of side 2*range+1 around (x, y), clipped to the board and to rows 1 and
	/// up, with the centre included. For example, x 0, y 1 and range 1 reach columns 0 to 1 and
	/// rows 1 to 2, giving four tiles. The centre becomes the current selected tile, but its side
	/// is not changed.
	/// </summary>
	public List<Tile> HighlightSelectableTiles(int x, int y, int range, bool isEnable) {
		curSelectedTile = tiles[x, y];
		List<Tile> tilesRendered = new List<Tile>();
		for (int k = -range; k <= range; k++) {
            for (int j = -range; j <= range; j++) {
	                int xPos = x + k;
					int yPos = y + j;
					if (xPos >= 0 && xPos < boardWidth && yPos >= 1 && yPos < boardHeight) {
                		tiles[xPos, yPos].EnableSelection(isEnable);
	                	tilesRendered.Add(tiles[xPos,yPos]);
	                }
            }
		}
		return tilesRendered;
	}

	public void DisableAllTiles(bool leaveSelected) {
		for (int i = 0; i < boardWidth; i++) {
			for (int j = 1; j < boardHeight; j++) {
				// With leaveSelected true, the current selection keeps its state.
				if (!leaveSelected || tiles[i, j] != curSelectedTile) {
					tiles[i, j].DisableSelection();
				}
			}
		}
	}

	public Tile GetSelectedTile() {
		return curSelectedTile;
	}
	
	public void SetInitTrainingTiles() {
		// The random fill runs first so that the forced lightning that follows is not overwritten.
		SetInitTrainingRandomTiles();
		
		// Forces a lightning bonus at column 3 of the second training row.
		initTileIds[3,1] = (int)BonusType.LIGHTNING;
	}
	
	/// <summary>
	/// The rolls give 25% HEALTH, 20% MINE, 15% SHOCKWAVE, 10% LIGHTNING, and 30% EMPTY.
	/// </summary>
	public void SetInitTrainingRandomTiles() {
		for (int i=0; i<boardWidth; i++) {
			for (int j=0; j<3; j++) {
				// Random.Range with ints excludes 100, so rand runs from 0 to 99 and the
				// thresholds are cumulative; for example, 50 is past 45 but under 60 and gives
				// SHOCKWAVE.
				int rand = Random.Range(0,100);
				int tileId = (int)BonusType.EMPTY;
				
				if (rand < 25) {
					tileId = (int)BonusType.HEALTH;
				} else if (rand < 45) {
					tileId = (int)BonusType.MINE;
				} else if (rand < 60) {
					tileId = (int)BonusType.SHOCKWAVE;
				} else if (rand < 70) {
					tileId = (int)BonusType.LIGHTNING;
				} 
				initTileIds[i,j] = tileId;
			}
		}
	}

	public void SetInitLocalTiles() {
		BonusManager bonusMan = BonusManager.GetInstance();
		// SPECIAL is excluded from the opening rows, then re-enabled below.
		bonusMan.GetBonusById((int)BonusType.SPECIAL).Disable();
		// Frequencies are recomputed after each toggle so that the generator sees the change.
		bonusMan.UpdateFrequencies();
		
		for (int x = 0; x < boardWidth; x++) {
			for (int y = 0; y < 3; y++) {
				initTileIds[x,y] = bonusMan.GenerateRandomBonus().id;
			}
		}
		
		bonusMan.GetBonusById((int)BonusType.SPECIAL).Enable();
		bonusMan.UpdateFrequencies();
	}
	
	/// <summary>
	/// The flat array is row-major by boardWidth: index i goes to column i % 13 and row i / 13, so
	/// index 27 lands at column 1, row 2.
	/// </summary>
	public void SetInitServerTiles(int[] tileIds) {
		for (int i = 0; i < tileIds.Length; i++) {
			int x = i % boardWidth;
			int y = Mathf.FloorToInt(i / boardWidth);
			initTileIds[x, y] = tileIds[i];
		}
	}
	
	/// <summary>
	/// Shifts at once, without the isMoveNext flag, and pushes opening row rowId in at the top.
	/// </summary>
	public void MoveInitTiles(int rowId) {
		for (int x = 0; x < boardWidth; x++) {
			newRowTileIds[x] = initTileIds[x,rowId];
		}
		MoveTilesDown2();
	}
	
	/// <summary>
	/// Fills rows 0 to rowCount-1 from initTileIds, reversed so row y takes init row rowCount-1-y.
	/// Lower rows are only reset.
	/// </summary>
	public void ApplyInitTiles(int rowCount) {
		for (int x = 0; x < boardWidth; x++) {
			for (int y = 0; y < boardHeight; y++) {
				// Every tile, the preview row included, is reset first. With rowCount 3, row 0
				// takes opening row 2 and row 2 takes opening row 0.
				tiles[x, y].Reset();
				if (y < rowCount) {
					tiles[x,y].UpdateTile(BonusManager.GetInstance().GetBonusById(initTileIds[x,rowCount-1-y]));
				}
	        }
		}
	}
	
	/// <summary>
	/// Uses the same row-major mapping as SetInitServerTiles, but applies each id to its tile at
	/// once, starting from row 0.
	/// </summary>
	public void UpdateAllTiles(int[] tileIds) {
		for (int i = 0; i < tileIds.Length; i++) {
			int x = i % boardWidth;
			int y = Mathf.FloorToInt(i / boardWidth);
			tiles[x,y].UpdateTile(BonusManager.GetInstance().GetBonusById(tileIds[i]));
		}
	}

	public void MoveTilesDown() {
		if (isMoveNext) {
			isMoveNext = false;
			MoveTilesDown2();
		}
	}

	public void MoveTilesDown2() {
		audio.clip = moveTilesSound;
		audio.Play();
		
		for (int i = 0; i < boardWidth; i++) {
			// Copies from the bottom up, so each row takes the row above before that row is
			// overwritten. A top-down order would spread row 0's bonus through the whole column.
			// Row 5's old bonus is dropped.
			for (int j = boardHeight-1; j >0; j--) {
				tiles[i, j].bonus = tiles[i, j-1].bonus;
			}
		}
		// Row 0 takes the prepared ids through UpdateTile.
		for (int i = 0; i < newRowTileIds.Length; i++) {
    		tiles[i, 0].UpdateTile(BonusManager.GetInstance().GetBonusById(newRowTileIds[i]));
		}

		// The shift moved only the bonus fields, so every tile is refreshed to show its new bonus.
		for (int i = 0; i < boardWidth; i++) {
			for (int j = 0; j < boardHeight; j++) {
				tiles[i, j].Refresh();
			}
		}
	}
	
	public Vector2 GetTilePosition(int x, int y) {
		Tile t = tiles[x, y];
		return new Vector2(t.transform.position.x, t.transform.position.z);
	}
	
	public bool ToggleOverheadCam() {
		// While a zoom-out is still tweening, the camera is active, so this toggle asks to turn it
		// off again.
		return ToggleOverheadCam(!tileSelectCam.gameObject.active);
	}
	
	public bool ToggleOverheadCam(bool isOn) {
		Debug.Log("!!!!!!!ToggleOverheadCam("+isOn+")");
		if (isOn) {
			if (!tileSelectCam.gameObject.active) {
				tileSelectCam.gameObject.active = true;
				int x = GamePlayer.me.x;
				int y = GamePlayer.me.y;
				// Clamping keeps the view off the board edges; for example, a player in column 0
				// centres the camera on column 2. Only the tile's x is used, so height and depth
				// stay at the stored pose.
				x = Mathf.Clamp(x, 2, 11);
				y = Mathf.Clamp(y, 2, 3);
				
				Vector2 tilePos = GetTilePosition(x, y);
				
				Vector3 pos = tileSelectPos;
				
				pos.x = tilePos.x;
				iTween.MoveTo(tileSelectCam.gameObject, iTween.Hash("time", 0.4f, "position", pos, "easetype", iTween.EaseType.easeInOutCubic));
				iTween.RotateTo(tileSelectCam.gameObject, iTween.Hash("time", 0.4f, "rotation", tileSelectRot, "easetype", iTween.EaseType.easeInOutCubic));
				// The main camera is disabled at once on the way in, but it is enabled again only
				// when the zoom-out tween finishes, in OnFinZoomOut.
				CameraManager.GetInstance().DisableMainCamera();
			}
		} else {
			if (tileSelectCam.gameObject != null && tileSelectCam.gameObject.active) {	
				Vector3 trgPos = CameraManager.GetInstance().mainGameCam.transform.position;
				Vector3 trgRot = CameraManager.GetInstance().mainGameCam.transform.rotation.eulerAngles;
				iTween.MoveTo(tileSelectCam.gameObject, iTween.Hash("time", 0.4f, "position", trgPos, "easetype", iTween.EaseType.easeInOutCubic));
				iTween.RotateTo(tileSelectCam.gameObject, iTween.Hash("time", 0.4f, "rotation", trgRot, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "OnFinZoomOut", "oncompletetarget", gameObject));
			}
		}
		// True only when the overhead camera is inactive at return. A call that starts the
		// zoom-out still returns false, because the camera stays active until OnFinZoomOut.
		return tileSelectCam.gameObject != null && !tileSelectCam.gameObject.active;
	}
	
	/// <summary>
	/// iTween calls this by name as oncomplete on this object, so renaming it stops the zoom-out
	/// from finishing.
	/// </summary>
	public void OnFinZoomOut() {
		tileSelectCam.gameObject.active = false;
		CameraManager.GetInstance().EnableMainCamera();
	}
	
	public void ResetOverheadCam() {
		// Snaps to the main camera's pose without a tween, which is where a zoom-out would end.
		tileSelectCam.gameObject.transform.position = CameraManager.GetInstance().mainGameCam.transform.position;
		tileSelectCam.gameObject.transform.rotation = CameraManager.GetInstance().mainGameCam.transform.rotation;
	}
}
