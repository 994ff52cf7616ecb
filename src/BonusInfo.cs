/*
 * Describes a bonus type: display text, colours, stage, tile texture offset, and a weight that can
 * be set to zero and restored.
 */
using UnityEngine;

public class BonusInfo
{
	public BonusType type;
	public int id;
	public string title;
    public string description;
	public int stage;
	public int weight;
    public Color col1;
    public Color col2;
    public float tileOffsetX = 0.5f;
    public float tileOffsetY = 1.0f;
	
	private int origWeight;

    public BonusInfo(BonusType type, string title, int stage, int weight, float tileOffsetX, float tileOffsetY, Color col1, Color col2, string description)
    {
		this.type = type;
        // The id is the enum's numeric value.
        id = (int)type;
		this.title = title;
		this.stage = stage;
		this.weight = weight;
		this.origWeight = weight;
        this.tileOffsetX = tileOffsetX;
        this.tileOffsetY = tileOffsetY;
        this.col1 = col1;
        this.col2 = col2;
        this.description = description;
    }
    
    public void Disable()
	{
		// A second Disable keeps the weight saved by the first, so Enable can still restore it.
		if (this.weight != 0)
		{
			origWeight = weight;
		}
		this.weight = 0;
	}
	
	/// <summary>
	/// Restores the weight saved at construction or by the last Disable that found it nonzero; any
	/// direct change to weight since then is overwritten.
	/// </summary>
	public void Enable()
	{
		this.weight = origWeight;
	}
}
