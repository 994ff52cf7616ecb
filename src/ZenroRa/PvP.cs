/*
 * PvP match read from JSON as two ghosts. Accessors split the two into the local player's ghost
 * and the opponent's by comparing ghost_a's user id with the API's local user.
 */
namespace ZenroRa
{
	public class PvP : IJSONEntity
	{
		public int id = -1;
		public Ghost ghost_a = new Ghost();
		public Ghost ghost_b = new Ghost();
		
		public PvP(){}

		public Ghost myGhost
		{
			// Needs an initialised DallenexClientAPI. When neither id matches, myGhost is ghost_b
			// and theirGhost is ghost_a.
			get {return ghost_a.user.id == DallenexClientAPI.instance.userManager.localUser.id ? ghost_a : ghost_b; }
		}
		
		public Ghost theirGhost
		{
			get {return ghost_a.user.id != DallenexClientAPI.instance.userManager.localUser.id ? ghost_a : ghost_b; }
		}
		
		public bool isFirstGame
		{
			// True when the opponent's ghost still has id -1.
			get{return theirGhost.id == -1;}
		}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("id", ref id);
			json.Get<Ghost>("ghost_a", ref ghost_a);
			json.Get<Ghost>("ghost_b", ref ghost_b);
		}
	}
}
