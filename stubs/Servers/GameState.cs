// Stand-in for the game's servers: the state (players, items, stages, friends, messages, rounds, orders, push ids), in memory
// and, where a state file is set, kept in it between starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Servers
{
	public partial class GameServers
	{
		public class Player
		{
			public string Uid;
			public string Token;
			public string Username;
			public bool NameSet;
			public string Password;
			public string Email;
			public string Mobile;
			public string Sex = "0";
			public string Age = "0";
			public string Constellation = "0";
			public string Sign = string.Empty;
			public string Device;
			public byte[] Face;
			public int BestScore;
			public long Coins;
			public string TaskData = string.Empty;
			public Dictionary<string, Item> Items = new Dictionary<string, Item>();
			public SortedDictionary<int, Stage> Stages = new SortedDictionary<int, Stage>();
			public HashSet<string> Friends = new HashSet<string>();
			public List<Message> Messages = new List<Message>();
			public string StatusFriend = "1";
			public string StatusTrend = "1";
			public List<Dictionary<string, string>> Charges = new List<Dictionary<string, string>>();
		}

		public class Item
		{
			public string ItemId;
			public int Level;
			public int Number;
			public bool Equipped;
		}

		public class Stage
		{
			public int StageId;
			public bool Clear;
			public int Stars;
		}

		// Type 1 friend request (Id = the asking player's uid), 2 notice, 3 award.
		// Status 0 not accepted, 1 accepted/read, 2 unread notice. RewardStatus is the award button: 1 can take, 2 taken, 3 close.
		public class Message
		{
			public string Id;
			public string Type;
			public string FromUid;
			public string Title;
			public string Content;
			public string Status;
			public string Datetime;
			public long RewardCoins;
			public string RewardStatus = "3";
		}

		public class Order
		{
			public string OrderId;
			public string Uid;
			public string ItemId;
		}

		private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		private readonly Dictionary<string, string> rounds = new Dictionary<string, string>();
		private readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
		private int nextUid = 10001;
		private int nextRound = 1;
		private int nextMessage = 900001;
		private int nextOrder = 1;
		private readonly Random random = new Random();

		// Where the state is kept between starts (null: memory only): read by Start, written after each request.
		public string StateFile;

		private class SavedState
		{
			public Dictionary<string, Player> Players;
			public Dictionary<string, string> Rounds;
			public Dictionary<string, Order> Orders;
			public Dictionary<string, PushPlayer> PushPlayers;
			public int NextUid, NextRound, NextMessage, NextOrder, NextPushId;
		}

		private static readonly JsonSerializerOptions StateJson = new JsonSerializerOptions { IncludeFields = true };

		private void LoadState()
		{
			if (StateFile == null || !File.Exists(StateFile))
			{
				return;
			}
			SavedState s = JsonSerializer.Deserialize<SavedState>(File.ReadAllText(StateFile), StateJson);
			CopyInto(s.Players, players);
			CopyInto(s.Rounds, rounds);
			CopyInto(s.Orders, orders);
			CopyInto(s.PushPlayers, pushPlayers);
			nextUid = s.NextUid;
			nextRound = s.NextRound;
			nextMessage = s.NextMessage;
			nextOrder = s.NextOrder;
			nextPushId = s.NextPushId;
		}

		private static void CopyInto<T>(Dictionary<string, T> from, Dictionary<string, T> to)
		{
			foreach (KeyValuePair<string, T> e in from)
			{
				to[e.Key] = e.Value;
			}
		}

		private void SaveState()
		{
			if (StateFile == null)
			{
				return;
			}
			SavedState s = new SavedState { Players = players, Rounds = rounds, Orders = orders, PushPlayers = pushPlayers,
				NextUid = nextUid, NextRound = nextRound, NextMessage = nextMessage, NextOrder = nextOrder, NextPushId = nextPushId };
			File.WriteAllText(StateFile, JsonSerializer.Serialize(s, StateJson));
		}

		public Player FindPlayer(string uid)
		{
			Player p;
			return uid != null && players.TryGetValue(uid, out p) ? p : null;
		}

		private Player Authorized(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			return p != null && p.Token == req["token"] ? p : null;
		}

		private Player NewPlayer(string device)
		{
			Player p = new Player();
			p.Uid = (nextUid++).ToString(CultureInfo.InvariantCulture);
			p.Token = NewToken();
			p.Username = "游客" + p.Uid;
			p.Device = device;
			// A new player owns the starter helmet, worn.
			Item helmet = new Item();
			helmet.ItemId = "2001";
			helmet.Level = 1;
			helmet.Number = 1;
			helmet.Equipped = true;
			p.Items[helmet.ItemId] = helmet;
			players[p.Uid] = p;
			return p;
		}

		private string NewToken()
		{
			byte[] b = new byte[16];
			random.NextBytes(b);
			return Convert.ToHexString(b).ToLowerInvariant();
		}

		private static string Now()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private string AvatarUrl(Request req, Player p)
		{
			return "http://" + req.Authority + "/server/avatar/" + p.Uid + ".png";
		}

		private Message Post(Player to, string type, string fromUid, string title, string content, string status)
		{
			Message m = new Message();
			m.Id = type == "1" ? fromUid : (nextMessage++).ToString(CultureInfo.InvariantCulture);
			m.Type = type;
			m.FromUid = fromUid;
			m.Title = title;
			m.Content = content;
			m.Status = status;
			m.Datetime = Now();
			to.Messages.Insert(0, m);
			return m;
		}

		// For the Host and tests: puts an award message (type 3) with a coin reward into a player's list.
		public string AddAward(string uid, string title, string content, long coins)
		{
			lock (gate)
			{
				Player p = FindPlayer(uid);
				if (p == null)
				{
					return null;
				}
				Message m = Post(p, "3", null, title, content, "2");
				m.RewardCoins = coins;
				m.RewardStatus = "1";
				return m.Id;
			}
		}

		private static bool IsFriend(Player a, Player b)
		{
			return a != null && (a == b || a.Friends.Contains(b.Uid));
		}

		// Best score first, then earlier registration.
		private List<Player> Ranked(IEnumerable<Player> list)
		{
			List<Player> r = new List<Player>(list);
			r.Sort(delegate(Player x, Player y)
			{
				int c = y.BestScore.CompareTo(x.BestScore);
				return c != 0 ? c : int.Parse(x.Uid).CompareTo(int.Parse(y.Uid));
			});
			return r;
		}

		private List<Player> FriendsOf(Player p)
		{
			List<Player> r = new List<Player>();
			r.Add(p);
			foreach (string f in p.Friends)
			{
				r.Add(players[f]);
			}
			return r;
		}
	}
}
