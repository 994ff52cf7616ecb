/*
 * Shows one turn bonus: the remaining turns in the bonus's display colour, and the sprite named
 * 'Tile' plus its name code.
 */
using UnityEngine;

public class ScoreboardPlayerBonusIcon : MonoBehaviour
{
    public tk2dTextMesh numLabel;
    public tk2dSprite   icon;

    public void UpdateBonus(TurnBonus bonus)
    {
        numLabel.color = bonus.dispColour;
        numLabel.text = bonus.turnsLeft + "";
        numLabel.Commit();

        icon.spriteId = icon.GetSpriteIdByName("Tile" + bonus.nameCode);
    }
}
