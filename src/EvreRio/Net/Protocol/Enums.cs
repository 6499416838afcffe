// Written from its callers: the friend list kinds and leaderboard scopes sent to the game service.
namespace EvreRio.Net.Protocol
{
	public enum FriendType
	{
		GameCenter = 0,
		Facebook = 1,
		Google = 2,
		// Other names the scripts use for the same lists (FacebookListener, ElsarexAndroidPlugin).
		FB = Facebook,
		GooglePlay = Google
	}

	public enum LeaderboardType
	{
		Local = 0,
		Global = 1
	}
}
