/*
 * Fills the profile stats view from PlayerProfile each time it opens: name, rating, rank names and
 * score bounds, games, wins, streak, kills and damage. Rank names use three colour tiers: ids up
 * to 4, up to 7, and above 7. The progress fraction is computed in Opened but applied in Start, so
 * the bar shows the value from Opened calls made before Start runs.
 */
using UnityEngine;
using ZenroRa;

public class GamenetOverlayBattleMonkeysView : BaseGamenetView {
	public tk2dTextMesh username;
	public tk2dTextMesh rank1;
	public tk2dTextMesh rank2;
	
	public tk2dTextMesh scoreLabel;
	
	public tk2dTextMesh scoreCurLabel;
	public tk2dTextMesh scoreNextLabel;
	
	public tk2dTextMesh playedLabel;
	public tk2dTextMesh wonLabel;
	public tk2dTextMesh wonPerLabel;
	public tk2dTextMesh streakLabel;
	
	public tk2dTextMesh killsLabel;
	public tk2dTextMesh damageLabel;
	
	public UIMaskQuad progBar;
	
	public tk2dSprite rankIcon;
	
	private float barPer;
	
	override public void Opened()
	{
		base.Opened();
		
		PlayerProfile playerProfile = PlayerProfile.GetInstance();
		
		username.text = DallenexClientAPI.instance.userManager.localUser.GetPresentableName();
		username.Commit();
	
		scoreLabel.text = playerProfile.rating.ToString();
		scoreLabel.Commit();
		
		Rank currentRank = Jungle.GetInstance().GetRankLevel(playerProfile.rating);
		// The entry at index currentRank.id serves as the next rank.
		Rank nextRank = GameSettings.instance.definition.rankLevels[currentRank.id];
		
		rankIcon.spriteId = rankIcon.GetSpriteIdByName( "Rank_" + currentRank.id );
		
		rank1.text = currentRank.name.ToUpper();
		rank1.useGradient = true;
		if( currentRank.id <= 4 )
		{
			rank1.color = Rank.rank1Col1;
			rank1.color2 = Rank.rank1Col2;
		}
		else if( currentRank.id <= 7 )
		{
			rank1.color = Rank.rank2Col1;
			rank1.color2 = Rank.rank2Col2;
		}
		else
		{
			rank1.color = Rank.rank3Col1;
			rank1.color2 = Rank.rank3Col2;
		}
		rank1.Commit();

		rank2.text = nextRank.name.ToUpper();
		rank2.useGradient = true;
		if( nextRank.id <= 4 )
		{
			rank2.color = Rank.rank1Col1;
			rank2.color2 = Rank.rank1Col2;
		}
		else if( nextRank.id <= 7 )
		{
			rank2.color = Rank.rank2Col1;
			rank2.color2 = Rank.rank2Col2;
		}
		else
		{
			rank2.color = Rank.rank3Col1;
			rank2.color2 = Rank.rank3Col2;
		}
		rank2.Commit();
		
		scoreCurLabel.text = currentRank.requiredScore.ToString();
		scoreCurLabel.Commit();
		
		if( nextRank.isFinalRank )
		{
			// At the final rank no next score is shown.
			scoreNextLabel.text = string.Empty;
		}
		else
		{
			scoreNextLabel.text = nextRank.requiredScore.ToString();
		}
		scoreNextLabel.Commit();
        barPer = (float)(playerProfile.rating - currentRank.requiredScore) / (float)(nextRank.requiredScore - currentRank.requiredScore );
		// Raises the fraction to at least 0.01; a rating exactly at a rank's requirement gives 0
		// before this.
		if( barPer < 0.01f ) barPer = 0.01f;
		
		playedLabel.text = playerProfile.played + string.Empty;
		playedLabel.Commit();
		
		wonLabel.text = playerProfile.won + string.Empty;
		wonLabel.Commit();
		
		// Two decimals at most: 2 wins in 3 games shows "66.67%", and no games shows "-" instead
		// of dividing by zero.
		if( playerProfile.played > 0 )
			wonPerLabel.text = string.Format("{0:0.##}", (((float)playerProfile.won / (float)playerProfile.played) * 100f)) + "%";
		else
			wonPerLabel.text = "-";
		wonPerLabel.Commit();
		
		streakLabel.text = playerProfile.streak.ToString();
		streakLabel.Commit();
		
		killsLabel.text = playerProfile.kills.ToString();
		killsLabel.Commit();
		
		// Uses the "n0" format, which adds group separators and no decimals.
		damageLabel.text = string.Format("{0:n0}",playerProfile.damageDealt);
		damageLabel.Commit();	
	}
	
	/// <summary>
	/// Start runs once, so the bar is not updated by later calls to Opened.
	/// </summary>
	private void Start()
	{
		progBar.UpdateValue( barPer );
	}
		
}
