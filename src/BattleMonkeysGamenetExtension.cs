using ZenroRa;

public class BattleMonkeysGamenetExtension : DallenexExtension {

	public override bool FacebookEnabled()
	{
		return false;
	}

	// returns text to be used when trying to register a user
	public override string GetRegisterIntroText()
	{
		// The user-facing pitch shown on the registration screen.
		return "Register to earn more coins\nand rise the Gamenet rankings";
	}
	
	// returns text to be used when the user isnt logged in
	public override string GetWelcomeIntroText()
	{
		return "Login or register";
	}
	// should guests be allowed on this app
	public override bool AllowGuests()
	{
		// Guest accounts are refused on the online service, even though local games mark players
		// as guests.
		return false;
	}
	// returns the sprite for a given user (for scoreboards and other lists of users)
	public override GeekSpriteReference GetSpriteForRank( User user )
	{
		int id = Jungle.GetInstance().GetRankLevel( user.progress.exp ).id;
		// only the first 10 ranks can be displayed
		if( id > 10 ) id = 10;
		return new GeekSpriteReference( "GeekSpriteManager", "Rank_" + id );
	}
	
	/// <summary>
	/// The ghost and PvP hooks below are required by the base class; this game gives them no
	/// behaviour and no reward text.
	/// </summary>
	public override void GhostComplete( Ghost ghost, bool didWin )
	{
	}
	
	public override string GhostReward( Ghost ghost )
	{
		return string.Empty;
	}
	
	public override void PlayGhost( Ghost ghost )
	{
	}
	
	public override void PlayPvP( PvP pvp )
	{
	}
	
	public override void PvPComplete( PvP pvp, bool didWin )
	{
	}
	
	public override string PvPReward( PvP pvp )
	{
		return string.Empty;
	}
}
