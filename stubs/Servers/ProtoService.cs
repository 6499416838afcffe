// Stand-in for the game's protobuf service: decodes NetworkHandler's framed requests and answers from state kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using EvreRio.Net.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Servers
{
	using LeaderboardRecord = EvreRio.Net.Protocol.LeaderboardRecord;

	public static class ProtoService
	{
		private class Player
		{
			public int id;
			public byte[] secureId;
			public string appleToken = string.Empty;
			public string googleToken = string.Empty;
			public string facebookId = string.Empty;
			public string facebookToken = string.Empty;
			public string facebookName = string.Empty;
			public bool hasResult;
			public int bestScore;
			public Dictionary<FriendType, HashSet<string>> friends = new Dictionary<FriendType, HashSet<string>>();
			public List<Present> presentsToMe = new List<Present>();
			public List<SentPresent> presentsSentByMe = new List<SentPresent>();
		}

		private static readonly object sync = new object();
		private static readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
		private static int lastId;

		// Frame: one type byte, a 4-byte big-endian length, then the protobuf body; several frames may follow each other.
		// A reply uses the request's type byte, except that profile, friends and results are acknowledged with type 9.
		public static byte[] Handle(byte[] requestBody)
		{
			using (var input = new MemoryStream(requestBody))
			using (var output = new MemoryStream())
			{
				lock (sync)
				{
					int type;
					while ((type = input.ReadByte()) != -1)
					{
						switch (type)
						{
							case 1:
								Read<STime>(input);
								Write(output, 1, new CTime { unixTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
								break;
							case 2:
								Write(output, 2, Leaderboard(Read<SLeaderboard>(input)));
								break;
							case 3:
								Read<SRegister>(input);
								Player created = Register();
								Write(output, 3, new CRegister { id = created.id, secureId = created.secureId });
								break;
							case 4:
								UpdateProfile(Read<SUpdateProfile>(input));
								Write(output, 9, new CDefaultResponce());
								break;
							case 5:
								Write(output, 5, TakePresents(Read<SRequestPresents>(input)));
								break;
							case 6:
								Write(output, 6, SendPresent(Read<SSendPresent>(input)));
								break;
							case 7:
								SRequestPresentsSentByMe bySender = Read<SRequestPresentsSentByMe>(input);
								var sent = new CPresentsSentByMe();
								sent.sentPresents.AddRange(Find(bySender.myId, bySender.secureId).presentsSentByMe);
								Write(output, 7, sent);
								break;
							case 9:
								SubmitResults(Read<SSubmitResults>(input));
								Write(output, 9, new CDefaultResponce());
								break;
							case 10:
								AddFriends(Read<SAddFriends>(input));
								Write(output, 9, new CDefaultResponce());
								break;
							default:
								throw new InvalidDataException("Unknown request type " + type);
						}
					}
				}
				return output.ToArray();
			}
		}

		private static T Read<T>(Stream input) where T : class
		{
			var message = (T)RuntimeTypeModel.Default.DeserializeWithLengthPrefix(input, null, typeof(T), PrefixStyle.Fixed32BigEndian, 0);
			if (message == null)
			{
				throw new InvalidDataException("Truncated " + typeof(T).Name + " request");
			}
			return message;
		}

		private static void Write(Stream output, byte type, object message)
		{
			output.WriteByte(type);
			RuntimeTypeModel.Default.SerializeWithLengthPrefix(output, message, message.GetType(), PrefixStyle.Fixed32BigEndian, 0);
		}

		// Unknown ids and wrong secure ids are refused; the HTTP route turns the exception into an error status.
		private static Player Find(int id, byte[] secureId)
		{
			Player player;
			if (!players.TryGetValue(id, out player) || secureId == null || !secureId.SequenceEqual(player.secureId))
			{
				throw new UnauthorizedAccessException("Unknown player " + id + " or wrong secure id");
			}
			return player;
		}

		private static Player Register()
		{
			var player = new Player { id = ++lastId, secureId = RandomNumberGenerator.GetBytes(16) };
			players[player.id] = player;
			return player;
		}

		private static void UpdateProfile(SUpdateProfile message)
		{
			Player player = Find(message.id, message.secureId);
			player.appleToken = message.appleToken ?? string.Empty;
			player.googleToken = message.googleToken ?? string.Empty;
			player.facebookId = message.facebookId ?? string.Empty;
			player.facebookToken = message.facebookToken ?? string.Empty;
			player.facebookName = message.facebookName ?? string.Empty;
		}

		private static void AddFriends(SAddFriends message)
		{
			Player player = Find(message.myId, message.secureId);
			HashSet<string> ids;
			if (!player.friends.TryGetValue(message.friendType, out ids))
			{
				ids = new HashSet<string>();
				player.friends[message.friendType] = ids;
			}
			ids.UnionWith(message.ids);
		}

		// Keeps each player's best result; the leaderboard is built from these.
		private static void SubmitResults(SSubmitResults message)
		{
			Player player = Find(message.myId, message.secureId);
			if (!player.hasResult || message.points > player.bestScore)
			{
				player.bestScore = message.points;
			}
			player.hasResult = true;
		}

		// Global ranks every player with a result; Local ranks the player and the players whose Facebook id is among their Facebook friends.
		private static CLeaderboard Leaderboard(SLeaderboard message)
		{
			Player me = Find(message.id, message.secureId);
			IEnumerable<Player> ranked = players.Values.Where(p => p.hasResult);
			if (message.type == LeaderboardType.Local)
			{
				HashSet<string> facebookFriends;
				me.friends.TryGetValue(FriendType.Facebook, out facebookFriends);
				ranked = ranked.Where(p => p == me || (facebookFriends != null && p.facebookId.Length > 0 && facebookFriends.Contains(p.facebookId)));
			}
			var reply = new CLeaderboard();
			foreach (Player p in ranked.OrderByDescending(p => p.bestScore).ThenBy(p => p.id).Take(Math.Max(message.top, 0)))
			{
				reply.records.Add(new LeaderboardRecord { id = p.id, name = p.facebookName, score = p.bestScore });
			}
			return reply;
		}

		// A present from the same sender with the same id that is still waiting raises its quantity.
		private static CSendPresent SendPresent(SSendPresent message)
		{
			Player sender = Find(message.myId, message.secureId);
			Player receiver;
			if (!players.TryGetValue(message.receiverId, out receiver))
			{
				return new CSendPresent { status = false };
			}
			Present waiting = receiver.presentsToMe.Find(p => p.senderId == sender.id && p.presentId == message.presentId);
			if (waiting != null)
			{
				waiting.quantity++;
			}
			else
			{
				receiver.presentsToMe.Add(new Present { presentId = message.presentId, senderId = sender.id, senderName = sender.facebookName, quantity = 1 });
			}
			sender.presentsSentByMe.Add(new SentPresent { receiverId = receiver.id, time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
			return new CSendPresent { status = true };
		}

		// Presents are handed over once: the list is emptied when the receiver fetches it.
		private static CPresents TakePresents(SRequestPresents message)
		{
			Player player = Find(message.myId, message.secureId);
			var reply = new CPresents();
			reply.presents.AddRange(player.presentsToMe);
			player.presentsToMe.Clear();
			return reply;
		}
	}
}
