/*
 * Fills the game-over panel for a registered player from the old and new rating. It shows the
 * signed change, icons and names for the current and next rank, and a progress bar. The next rank
 * is the rankLevels entry at index currentRank.id. Rank names are coloured in three tiers: ids up
 * to 4, up to 7, and above 7.
 */
using System;
using UnityEngine;
using ZenroRa;

public class GamenetMultiGameOverReg : MonoBehaviour {
	
	public tk2dSprite rank1Icon;
	public tk2dSprite rank2Icon;
	
	public tk2dTextMesh rank1Label;
	public tk2dTextMesh rank2Label;
	
	public tk2dSprite gamenetIcon;
	public tk2dTextMesh gamenetAmountLabel;
	
	public UIMaskQuad progBar;
	
	public void Populate(int oldRating, int newRating)
	{
		Debug.Log( "GameOver.Populate - oldRating:"+ oldRating + ", newRating:" + newRating );
		// For example, old 120 and new 105 gives -15, shown as "- 15".
		int offset = newRating - oldRating;
		if( offset >= 0 )
		{
			gamenetAmountLabel.text = "+ " + offset;
		}
		else
		{
			gamenetAmountLabel.text = "- " + Mathf.Abs( offset );
		}
		
		gamenetAmountLabel.Commit();
		
		Rank currentRank = Jungle.GetInstance().GetRankLevel(newRating);
		Rank nextRank = GameSettings.instance.definition.rankLevels[currentRank.id];
		
		rank1Icon.spriteId = rank1Icon.GetSpriteIdByName( "Rank_" + currentRank.id );
		// At the final rank only the second icon is hidden; its name label is still filled below.
		if( nextRank.isFinalRank )
		{
			rank2Icon.gameObject.SetActiveRecursively( false );
		}
		else
		{
			rank2Icon.spriteId = rank2Icon.GetSpriteIdByName( "Rank_" + nextRank.id );
		}
		
		rank1Label.text = currentRank.name.ToUpper();
		rank1Label.useGradient = true;
		if( currentRank.id <= 4 )
		{
			rank1Label.color = Rank.rank1Col1;
			rank1Label.color2 = Rank.rank1Col2;
		}
		else if( currentRank.id <= 7 )
		{
			rank1Label.color = Rank.rank2Col1;
			rank1Label.color2 = Rank.rank2Col2;
		}
		else
		{
			rank1Label.color = Rank.rank3Col1;
			rank1Label.color2 = Rank.rank3Col2;
		}
		rank1Label.Commit();
		
		rank2Label.text = nextRank.name.ToUpper();
		rank2Label.useGradient = true;
		if( nextRank.id <= 4 )
		{
			rank2Label.color = Rank.rank1Col1;
			rank2Label.color2 = Rank.rank1Col2;
		}
		else if( nextRank.id <= 7 )
		{
			rank2Label.color = Rank.rank2Col1;
			rank2Label.color2 = Rank.rank2Col2;
		}
		else
		{
			rank2Label.color = Rank.rank3Col1;
			rank2Label.color2 = Rank.rank3Col2;
		}
		rank2Label.Commit();
		
        // Fraction of the way from the current rank's requirement to the next one's. With
        // requirements 100 and 200, a rating of 150 gives 0.5, and a rating of 100 gives 0, which
        // is raised to 0.01.
        float barPer = (float)(newRating - currentRank.requiredScore) / (float)(nextRank.requiredScore - currentRank.requiredScore );
		Debug.Log( "---barPer:" + barPer );
		if( barPer < 0.01f ) barPer = 0.01f;
		progBar.UpdateValue( barPer );
	}
}
