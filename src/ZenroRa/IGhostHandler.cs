/*
 * Parallel Ghost and PvP methods: play one, complete it with a win flag, and return a reward
 * string.
 */
namespace ZenroRa
{
	public interface IGhostHandler {
		void PlayGhost( Ghost ghost );
		
		void GhostComplete( Ghost ghost, bool didWin );
		
		string GhostReward( Ghost ghost );
		
		string PvPReward( PvP pvp );
		
		void PlayPvP( PvP pvp );
		
		void PvPComplete( PvP pvp, bool didWin );
	}
}
