// Written from its callers: the reply messages NetworkHandler.Receive decodes by type byte (1, 2, 3, 5, 6, 7, 9).
using System.Collections.Generic;
using ProtoBuf;

namespace EvreRio.Net.Protocol
{
	[ProtoContract]
	public class CTime
	{
		// Unix time in milliseconds; NetworkHandler divides by 1000.
		[ProtoMember(1)]
		public long unixTime;
	}

	// Lists start empty so a reply without entries still hands the handlers a list.
	[ProtoContract]
	public class CLeaderboard
	{
		[ProtoMember(1)]
		public List<LeaderboardRecord> records = new List<LeaderboardRecord>();
	}

	[ProtoContract]
	public class CRegister
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public byte[] secureId;
	}

	[ProtoContract]
	public class CPresents
	{
		[ProtoMember(1)]
		public List<Present> presents = new List<Present>();
	}

	[ProtoContract]
	public class CSendPresent
	{
		[ProtoMember(1)]
		public bool status;
	}

	[ProtoContract]
	public class CPresentsSentByMe
	{
		[ProtoMember(1)]
		public List<SentPresent> sentPresents = new List<SentPresent>();
	}

	// The acknowledgement for requests that return no data.
	[ProtoContract]
	public class CDefaultResponce
	{
	}
}
