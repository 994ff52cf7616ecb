/*
 * Ranked score entry read from JSON: rank, a score (-1 when absent), dates (null when absent) and
 * the user. ToString prints the username, then the score, then the rank.
 */
namespace ZenroRa
{
	public class Score : IJSONEntity
	{
		public int rank = 0;
		public float score = 0;
		public string dateAdded;
		public string lastUpdated;
		
		public User user = new User();
		
		public Score()
		{
			
		}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("rank", ref rank);
			
			score = json.Get("score", ref score) ? score : -1;
			
			dateAdded = json.Get("dateAdded", ref dateAdded) ? dateAdded : null;
			lastUpdated = json.Get("lastUpdated", ref lastUpdated) ? lastUpdated : null;
			
			json.Get<User>("user", ref user);
		}
		
		public override string ToString()
		{
			// The format indices are reordered so that rank, argument 2, prints last.
			return string.Format("[Score rank:{2} username:{0} score:{1}]", user.username, score, rank);
		}
	}
}
