// Written from its callers: the request messages NetworkHandler posts, one per type byte (1-7, 9, 10).
using System.Collections.Generic;
using ProtoBuf;

namespace EvreRio.Net.Protocol
{
	/// <summary>
	/// Each class is a protobuf-net contract. The ProtoMember numbers are the field tags on the
	/// wire, so the receiving side needs the same numbers.
	/// </summary>
	[ProtoContract]
	public class STime
	{
		[ProtoMember(1)]
		public bool timeitneedstimetowinbackyourloveagain;
	}

	[ProtoContract]
	public class SLeaderboard
	{
		[ProtoMember(1)]
		public int id;
		/// <summary>
		/// secureId travels together with the id in each request that carries both.
		/// </summary>
		[ProtoMember(2)]
		public byte[] secureId;
		[ProtoMember(3)]
		public int top;
		[ProtoMember(4)]
		public LeaderboardType type;
	}

	[ProtoContract]
	public class SRegister
	{
		[ProtoMember(1)]
		public bool hereiam;
	}

	[ProtoContract]
	public class SUpdateProfile
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public byte[] secureId;
		[ProtoMember(3)]
		public string appleToken;
		[ProtoMember(4)]
		public string googleToken;
		[ProtoMember(5)]
		public string facebookId;
		[ProtoMember(6)]
		public string facebookToken;
		[ProtoMember(7)]
		public string facebookName;
	}

	[ProtoContract]
	public class SRequestPresents
	{
		[ProtoMember(1)]
		public int myId;
		[ProtoMember(2)]
		public byte[] secureId;
	}

	[ProtoContract]
	public class SSendPresent
	{
		[ProtoMember(1)]
		public int myId;
		[ProtoMember(2)]
		public byte[] secureId;
		[ProtoMember(3)]
		public int presentId;
		[ProtoMember(4)]
		public int receiverId;
	}

	[ProtoContract]
	public class SRequestPresentsSentByMe
	{
		[ProtoMember(1)]
		public int myId;
		[ProtoMember(2)]
		public byte[] secureId;
	}

	/// <summary>
	/// friendType is sent alongside the list of ids.
	/// </summary>
	[ProtoContract]
	public class SAddFriends
	{
		[ProtoMember(1)]
		public int myId;
		[ProtoMember(2)]
		public byte[] secureId;
		[ProtoMember(3)]
		public FriendType friendType;
		// Created here because NetworkHandler fills it with AddRange.
		[ProtoMember(4)]
		public List<string> ids = new List<string>();
	}

	[ProtoContract]
	public class SSubmitResults
	{
		[ProtoMember(1)]
		public int myId;
		[ProtoMember(2)]
		public byte[] secureId;
		[ProtoMember(3)]
		public int points;
	}
}
