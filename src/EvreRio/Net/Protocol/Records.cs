// Written from its callers: the entries carried in leaderboard and present replies.
using ProtoBuf;

namespace EvreRio.Net.Protocol
{
	[ProtoContract]
	public class LeaderboardRecord
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string name;
		[ProtoMember(3)]
		public int score;
	}

	[ProtoContract]
	public class Present
	{
		[ProtoMember(1)]
		public int presentId;
		[ProtoMember(2)]
		public int senderId;
		[ProtoMember(3)]
		public string senderName;
		[ProtoMember(4)]
		public int quantity;
	}

	[ProtoContract]
	public class SentPresent
	{
		[ProtoMember(1)]
		public int receiverId;
		// Unix time in milliseconds when the present was sent, like CTime.unixTime.
		[ProtoMember(2)]
		public long time;
	}
}
