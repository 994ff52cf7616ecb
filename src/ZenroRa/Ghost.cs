/*
 * Parsed ghost records. Ghost holds an id, date, owner and rating, and resets dateAdded to "00"
 * when id is -1 after parsing. GhostData pairs a Ghost with raw data JSON and sets either one to
 * null when its key does not parse.
 */
namespace ZenroRa
{
	public class Ghost : IJSONEntity
	{
		public int id = -1;
		public string dateAdded = "00";
		public User user = new User();
		public int rating = 0;
		
		public Ghost() {}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("dateAdded", ref dateAdded);
			json.Get<User>("user", ref user);
			json.Get("rating", ref rating);
			json.Get("id", ref id);
			
			if(id == -1)
				dateAdded = "00";
		}
	}
	
	public class GhostData : IJSONEntity
	{
		public Ghost ghost = new Ghost();
		public JSONWrapper data;
		
		public GhostData(){}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			
			ghost = json.Get<Ghost>("ghost", ref ghost) ? ghost : null;
			data  = json.Get("data", ref data) ? data : null;
		}
	}
}
