/*
 * Two request types preset to fixed board keys: one asks for a rank, and the other asks for a page
 * of entries of the given size.
 */
using UnityEngine;

namespace ZenroRa
{
	public sealed class MonkeyDamageLeaderboardRankRequest : LeaderboardRankRequest
	{
		public MonkeyDamageLeaderboardRankRequest() : base("bmdamagerank")
		{
		}
	}
	
	public sealed class MonkeyDamageLeaderboardRequest : LeaderboardRequest
	{
		public MonkeyDamageLeaderboardRequest(int page, int pageSize) : base("bmdamage", page, pageSize)
		{
		}
	}
}
