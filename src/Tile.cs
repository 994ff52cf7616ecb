/*
 * A board tile that shows a bonus icon and a coloured side, both drawn by adding offsets to base
 * UVs cached from the first tile to start. A press on the input element selects the tile on the
 * Arena passed to Init and raises onSelected, so Init must come before any input. Reset and
 * RestoreOldBonus swap the bonus with a one-slot backup, Highlight and RestorePreviousHighlight do
 * the same for the side state, and the Flash methods blink the side.
 */
using UnityEngine;
using System.Collections;

public class Tile : MonoBehaviour {
	
	public event System.Action onSelected;
	
	public BonusInfo oldBonus;
	public BonusInfo bonus;
	
	public MeshFilter iconMeshFilter;
	public MeshFilter sideMeshFilter;
	public InputElement inputElement;
	
	protected Mesh iconMesh;
	protected Mesh sideMesh;
	
	/// <summary>
	/// Static, so every tile shares one base UV set and all tiles are assumed to use the same mesh
	/// layout.
	/// </summary>
	private static Vector2[] iconUVs;
	private static Vector2[] sideUVs;
	
	private TileSideType curSideCol = TileSideType.DEFAULT;
	private TileSideType previousSideCol;
	
	private Arena arena;
	protected Move pos;

	public float tempWeight;
	public int selectMode;
	
	void Start ()
	{
		// Reading mesh gives this tile its own mesh copy, so its UV edits don't reach other tiles.
		iconMesh = iconMeshFilter.mesh;
		sideMesh = sideMeshFilter.mesh;
		
		if (iconUVs == null)
		{
			iconUVs = (Vector2[])iconMeshFilter.sharedMesh.uv.Clone();
		}
		if (sideUVs == null)
		{
			sideUVs = (Vector2[])sideMeshFilter.sharedMesh.uv.Clone();
		}
		
		UpdateTile(null);
		
		if (inputElement != null)
			inputElement.inputAction += OnInputAction;
		
		DisableSelection();
	}
	
	void OnDestroy()
	{
		if (inputElement != null)
			inputElement.inputAction -= OnInputAction;
	}
	
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		// Only presses on this tile's own element count; both selectMode branches select the tile
		// and raise onSelected.
		if (action == InputElement.InputAction.DOWN && target == inputElement)
		{
			if (selectMode == 1)
			{
				this.arena.SetSelectedTile(this);
				if (this.onSelected != null)
					this.onSelected();
			}
			else
			{
				this.arena.SetSelectedTile(this);
				if (this.onSelected != null)
					this.onSelected();
			}
		}
		
	}	
	
	public void Init(Arena arena, Move pos)
	{
		this.arena = arena;
		this.pos = pos;
	}
	
	public void EnableSelection(bool isEnable)
	{
		// The side turns SELECTABLE even when isEnable is false.
		inputElement.enabled = isEnable;
		this.UpdateSide(TileSideType.SELECTABLE);
	}
	
	public void DisableSelection()
	{
		if (inputElement != null)
			inputElement.enabled = false;
		this.UpdateSide(TileSideType.DEFAULT);
	}
	
	private void Rotate()
	{
		// Scales every vertex of this tile's mesh by 1.5 about its origin; each call compounds the
		// scale.
		Mesh mesh = this.GetComponent<MeshFilter>().mesh;
		Vector3[] newVerts = mesh.vertices;
		for (int i = 0; i < newVerts.Length; i++)
		{
			newVerts[i].Scale(new Vector3(1.5f, 1.5f, 1.5f));
		}
		mesh.vertices = newVerts;
	}
	
	public void UpdateTile(BonusInfo bonus)
	{
		this.bonus = bonus;
		Refresh();
	}
	
	//----------------------------------------------------
	// LOOKS
	//----------------------------------------------------
	
	public virtual void Refresh()
	{
		// With no bonus the offset is (0, 1). Offsets are added to the cached base UVs, never to
		// the current ones, so repeated refreshes don't drift.
		float xOff = 0;
		float yOff = 1;
		if (bonus != null)
		{
			xOff = bonus.tileOffsetX;
			yOff = bonus.tileOffsetY;
		}
		Vector2[] uvs = iconMesh.uv;
		for (int i = 0; i < uvs.Length; i++)
		{
			var uv   = uvs[i];
			uv.x = iconUVs[i].x + xOff;
			uv.y = iconUVs[i].y + yOff;
			uvs[i] = uv;
		}
		iconMesh.uv = uvs;
	}
	
	public void UpdateSide(TileSideType col)
	{
		if (col != curSideCol)
		{
			curSideCol = col;
			RefreshSides();
		}
	}
	
	protected virtual void RefreshSides()
	{
		// The side texture is a 3 × 2 grid: state n uses column n % 3 and row n / 3, so n = 4
		// gives offsets (1/3, 0.5).
		float xOff = (int)curSideCol % 3 / 3f;
		float yOff = 1 - Mathf.Floor((int)curSideCol / 3f) / 2f;
		Vector2[] uvs = sideMesh.uv;
		for (int i = 0; i < uvs.Length; i++)
		{
			var uv   = uvs[i];
			uv.x = sideUVs[i].x + xOff;
			uv.y = sideUVs[i].y + yOff;
			uvs[i] = uv;
		}
		sideMesh.uv = uvs;
	}
	
	//----------------------------------------------------
	// UTILS
	//----------------------------------------------------
		
	public void Reset()
	{
		oldBonus = bonus;
		bonus = null;
		Refresh();
		// Set directly and redrawn, so the side resets even when UpdateSide would see no change.
		curSideCol = TileSideType.DEFAULT;
		RefreshSides();
	}
	
	public void RestoreOldBonus()
	{
		bonus = oldBonus;
		Refresh();
	}
	
	public void Highlight(TileSideType newSideCol)
	{
		// Only one state is saved, so two Highlight calls in a row lose the colour from before the
		// first.
		previousSideCol = curSideCol;
		UpdateSide(newSideCol);
	}
	
	public void RestorePreviousHighlight()
	{
		UpdateSide(previousSideCol);
	}
	
	public Move GetPos()
	{
		return this.pos;
	}
	
	#region Flash
	
	/// <summary>
	/// Blinks every 0.5 s between SELECTABLE and FLASH_1 until input is disabled, and leaves the last
	/// colour showing.
	/// </summary>
	public IEnumerator Flash()
	{
		int count = 0;
		while (this.inputElement.enabled)
		{
			curSideCol = (count % 2 == 0) ? TileSideType.SELECTABLE : TileSideType.FLASH_1;
			RefreshSides();
			count++;
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public void Flash2(int count)
	{
		// The caller supplies the step: even counts show SELECTABLE and odd counts show FLASH_2.
		curSideCol = (count % 2 == 0) ? TileSideType.SELECTABLE : TileSideType.FLASH_2;
		RefreshSides();
	}
	
	public void ResetFlash2()
	{
		curSideCol = TileSideType.SELECTABLE;
		RefreshSides();
	}
	#endregion
}
