/*
 * Base class for the game-specific hooks of the client. Subclasses must implement the ghost and
 * PvP handlers. They may also override the defaults for intro texts, feature switches, the advert,
 * the challenge rating and rank sprites. Some defaults read the static DallenexClientAPI instance
 * or GameSettings, so those must exist before the defaults are called.
 */
using UnityEngine;
using ZenroRa;

public abstract class DallenexExtension : ZenroRa.IGhostHandler
{
	#region IGhostHandler implementation

	public abstract void GhostComplete (Ghost ghost, bool didWin);

	public abstract string GhostReward (Ghost ghost);
	
	public abstract string PvPReward (PvP pvp);

	public abstract void PlayGhost (Ghost ghost);

	public abstract void PlayPvP (PvP pvp);

	public abstract void PvPComplete (PvP pvp, bool didWin);

	#endregion
	
	public virtual void OnLoginStateChanged(DallenexClientAPI.LoginChangeState state){}
	
	public virtual string GetFacebookIntroText(){
		return "Find friends\nFriend leagues\nEarn bonus Coins+XP";
	}
	
	public virtual string GetRegisterIntroText()
	{
		return "Register to save your progress and\nearn bonus coins in challenge mode";
	}
	
	public virtual string GetWelcomeIntroText(){ return "Login, register or\nplay as a guest";}
	
	public virtual string GetChallengeLabelPrefix(){return "Rating: ";}
	
	public virtual int GetWorldChallengeRating()
	{
		// A logged-out player gets rating 1. A player counts as logged in when the local user's id
		// is not -1.
		return DallenexClientAPI.instance.isLoggedIn ? DallenexClientAPI.instance.userManager.localUser.progress.rank : 1;
	}
	
	public virtual Advert GetAdvert()
	{
		Advert advert = new Advert();
		// Null when the game settings have no dallenexAdvert entry.
		if(GameSettings.instance.definition.data.Get<Advert>("dallenexAdvert", ref advert))
			return advert;
		
		return null;
	}
	
	public virtual void AdvertClicked(Advert advert){}
	
	public virtual bool IsEnabled(out string reason)
	{
		// The default reports the feature as enabled and leaves reason null.
		reason = null;
		return true;
	}
	
	public virtual bool AllowGuests()
	{
		return true;
	}
	
	public virtual bool FacebookEnabled()
	{
		return true;
	}
	
	public virtual GeekSpriteReference GetSpriteForRank(User user)
	{
		int rank = Mathf.Clamp(user.progress.rank,1,10);
		// Rank is clamped to 1–10 and zero-padded, so rank 3 gives Dallenex_Rank_03_Large.
		return new GeekSpriteReference("DallenexGeekSprites", "Dallenex_Rank_" + (rank < 10 ? "0" : string.Empty) + rank + "_Large");
	}
}
