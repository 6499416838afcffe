// Stand-in for the game's servers: the game routes index.php/zalrivik/* and the charge report index.php/charge/ZalriVikCharge.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Servers
{
	public partial class GameServers
	{
		private const int PageSize = 10;

		private void AddGameRoutes()
		{
			routes["/index.php/zalrivik/getUserGameInfo"] = GetUserGameInfo;
			routes["/index.php/zalrivik/startGame"] = StartGame;
			routes["/index.php/zalrivik/endGame"] = EndGame;
			routes["/index.php/zalrivik/getRankList"] = GetRankList;
			routes["/index.php/zalrivik/getMessageList"] = GetMessageList;
			routes["/index.php/zalrivik/getActivityContent"] = GetActivityContent;
			routes["/index.php/zalrivik/getActivityReward"] = GetActivityReward;
			routes["/index.php/zalrivik/setMessageStatus"] = SetMessageStatus;
			routes["/index.php/zalrivik/buyItem"] = BuyItem;
			routes["/index.php/zalrivik/changeEquipment"] = ChangeEquipment;
			routes["/index.php/zalrivik/getStageInfo"] = GetStageInfo;
			routes["/index.php/zalrivik/submitStageScore"] = SubmitStageScore;
			routes["/index.php/zalrivik/getBeyondPlayers"] = GetBeyondPlayers;
			routes["/index.php/charge/ZalriVikCharge"] = Charge;
		}

		private static string S(long v)
		{
			return v.ToString(CultureInfo.InvariantCulture);
		}

		private static int Int(string s)
		{
			int v;
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		private Reply GetUserGameInfo(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["bestScore"] = S(p.BestScore);
			d["worldRank"] = S(Ranked(players.Values).IndexOf(p) + 1);
			d["friendRank"] = S(Ranked(FriendsOf(p)).IndexOf(p) + 1);
			d["gameCoins"] = S(p.Coins);
			d["taskData"] = p.TaskData;
			List<object> items = new List<object>();
			foreach (Item it in p.Items.Values)
			{
				Dictionary<string, object> i = new Dictionary<string, object>();
				i["itemId"] = it.ItemId;
				i["isEquiped"] = it.Equipped ? "1" : "0";
				i["itemLevel"] = S(it.Level);
				items.Add(i);
			}
			d["items"] = items;
			return Ok(d);
		}

		private Reply StartGame(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			string round = S(nextRound++);
			rounds[round] = p.Uid;
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["roundId"] = round;
			return Ok(d);
		}

		// Closes a signed round: coins move by getCoins - useCoins, a better score becomes the best score
		// and friends it passes get a notice (when they take score notices).
		private Reply EndGame(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			if (req["sign"] != EndGameSign(req))
			{
				return Fail("10006", "签名错误");
			}
			string owner;
			if (!rounds.TryGetValue(req["roundId"], out owner) || owner != p.Uid)
			{
				return Fail(NotFound, "游戏局不存在");
			}
			rounds.Remove(req["roundId"]);
			p.Coins = Math.Max(0, p.Coins + Int(req["getCoins"]) - Int(req["useCoins"]));
			if (req.Fields.ContainsKey("taskData"))
			{
				p.TaskData = req["taskData"];
			}
			int score = Int(req["score"]);
			if (score > p.BestScore)
			{
				int old = p.BestScore;
				p.BestScore = score;
				foreach (string f in p.Friends)
				{
					Player friend = players[f];
					if (friend.StatusTrend == "1" && friend.BestScore > old && friend.BestScore < score)
					{
						Post(friend, "2", p.Uid, "战绩动态", p.Username + " 以 " + S(score) + " 分超越了您", "2");
					}
				}
			}
			return Ok(null);
		}

		// The game signs a round's result: MD5 of the key and uid, roundId, useCoins, score, getCoins, in hex.
		private static string EndGameSign(Request req)
		{
			string source = "key=SIGN_KEY_PLACEHOLDER&uid=" + req["uid"] + "&roundId=" + req["roundId"] + "&useCoins=" + req["useCoins"] + "&score=" + req["score"] + "&getCoins=" + req["getCoins"];
			return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
		}

		// type 1: the player and friends, type 2: everyone; pages of ten, best first.
		private Reply GetRankList(Request req)
		{
			Player me = FindPlayer(req["uid"]);
			List<Player> list = Ranked(req["type"] == "1" && me != null ? FriendsOf(me) : new List<Player>(players.Values));
			int page = Math.Max(1, Int(req["page"]));
			List<object> rows = new List<object>();
			for (int i = (page - 1) * PageSize; i < list.Count && i < page * PageSize; i++)
			{
				Dictionary<string, object> r = new Dictionary<string, object>();
				r["userid"] = list[i].Uid;
				r["rank"] = i + 1;
				r["username"] = list[i].Username;
				r["score"] = S(list[i].BestScore);
				r["avatar"] = AvatarUrl(req, list[i]);
				r["isFriend"] = IsFriend(me, list[i]) ? 1 : 0;
				rows.Add(r);
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["players"] = rows;
			d["isEnd"] = page * PageSize >= list.Count;
			return Ok(d);
		}

		private Dictionary<string, object> Switches(Player p)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["statusFriend"] = p.StatusFriend;
			d["statusTrend"] = p.StatusTrend;
			return d;
		}

		// Newest first, pages of ten.
		private Reply GetMessageList(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			int page = Math.Max(1, Int(req["page"]));
			List<object> rows = new List<object>();
			for (int i = (page - 1) * PageSize; i < p.Messages.Count && i < page * PageSize; i++)
			{
				Message m = p.Messages[i];
				Player from = FindPlayer(m.FromUid);
				Dictionary<string, object> r = new Dictionary<string, object>();
				r["userid"] = m.Id;
				r["username"] = from != null ? from.Username : m.Title;
				r["avatar"] = from != null ? AvatarUrl(req, from) : "http://" + req.Authority + "/server/images.jpeg";
				r["type"] = m.Type;
				r["content"] = m.Content;
				r["status"] = m.Status;
				r["datetime"] = m.Datetime;
				rows.Add(r);
			}
			Dictionary<string, object> d = Switches(p);
			d["messages"] = rows;
			d["isEnd"] = page * PageSize >= p.Messages.Count;
			return Ok(d);
		}

		private Message FindMessage(Player p, string id)
		{
			foreach (Message m in p.Messages)
			{
				if (m.Id == id && m.Type != "1")
				{
					return m;
				}
			}
			return null;
		}

		// Opening a notice or award marks it read.
		private Reply GetActivityContent(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			Message m = FindMessage(p, req["actId"]);
			if (m == null)
			{
				return Fail(NotFound, "消息不存在");
			}
			if (m.Type == "2")
			{
				m.Status = "1";
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["title"] = m.Title;
			d["content"] = m.Content;
			d["status"] = m.RewardStatus;
			return Ok(d);
		}

		private Reply GetActivityReward(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			Message m = FindMessage(p, req["actId"]);
			if (m == null || m.RewardStatus != "1")
			{
				return Fail(NotFound, m == null ? "活动不存在" : "没有可领取的奖励");
			}
			m.RewardStatus = "2";
			m.Status = "1";
			p.Coins += m.RewardCoins;
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["isEnd"] = true;
			return Ok(d);
		}

		// type 1: take friend requests, type 2: take score notices; status 1 on, 0 off.
		private Reply SetMessageStatus(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			string status = req["status"] == "1" ? "1" : "0";
			if (req["type"] == "1")
			{
				p.StatusFriend = status;
			}
			else if (req["type"] == "2")
			{
				p.StatusTrend = status;
			}
			else
			{
				return Fail(NotFound, "类型错误");
			}
			return Ok(Switches(p));
		}

		// Upgrades (1001-1009) take the posted level; helmets (2xxx) are owned once bought.
		private Reply BuyItem(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			if (req["itemId"] == string.Empty)
			{
				return Fail(NotFound, "物品不存在");
			}
			int cost = Int(req["coins"]);
			if (cost < 0 || cost > p.Coins)
			{
				return Fail("10005", "金币不足");
			}
			Item it;
			if (!p.Items.TryGetValue(req["itemId"], out it))
			{
				it = new Item();
				it.ItemId = req["itemId"];
				p.Items[it.ItemId] = it;
			}
			p.Coins -= cost;
			it.Number += Math.Max(1, Int(req["number"]));
			if (req.Has("level"))
			{
				it.Level = Math.Max(it.Level, Int(req["level"]));
			}
			else if (it.Level == 0)
			{
				it.Level = 1;
			}
			return Ok(null);
		}

		private Reply ChangeEquipment(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			string id = req["itemId"];
			Item it;
			if (!p.Items.TryGetValue(id, out it))
			{
				if (id != "2001")
				{
					return Fail(NotFound, "未拥有该物品");
				}
				it = new Item();
				it.ItemId = id;
				it.Level = 1;
				it.Number = 1;
				p.Items[id] = it;
			}
			foreach (Item other in p.Items.Values)
			{
				if (other.ItemId.Length > 0 && other.ItemId[0] == id[0])
				{
					other.Equipped = false;
				}
			}
			it.Equipped = true;
			return Ok(null);
		}

		private Reply GetStageInfo(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			List<object> rows = new List<object>();
			foreach (Stage s in p.Stages.Values)
			{
				Dictionary<string, object> r = new Dictionary<string, object>();
				r["stageId"] = S(s.StageId);
				r["isClear"] = s.Clear ? "1" : "0";
				r["stageStar"] = S(s.Stars);
				rows.Add(r);
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["stages"] = rows;
			return Ok(d);
		}

		// Keeps the best: once cleared stays cleared, the most stars stay.
		private Reply SubmitStageScore(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			int id = Int(req["stageId"]);
			if (id <= 0)
			{
				return Fail(NotFound, "关卡不存在");
			}
			Stage s;
			if (!p.Stages.TryGetValue(id, out s))
			{
				s = new Stage();
				s.StageId = id;
				p.Stages[id] = s;
			}
			s.Clear = s.Clear || req["isClear"] == "1";
			s.Stars = Math.Max(s.Stars, Int(req["stageStar"]));
			return Ok(null);
		}

		// The player and up to seven players just above the player's best score (the flags on the track).
		private Reply GetBeyondPlayers(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			List<Player> above = new List<Player>();
			foreach (Player o in players.Values)
			{
				if (o != p && o.BestScore > p.BestScore)
				{
					above.Add(o);
				}
			}
			above = Ranked(above);
			above.Reverse();
			if (above.Count > 7)
			{
				above.RemoveRange(7, above.Count - 7);
			}
			above.Insert(0, p);
			List<object> rows = new List<object>();
			foreach (Player o in above)
			{
				Dictionary<string, object> r = new Dictionary<string, object>();
				r["uid"] = o.Uid;
				r["username"] = o.Username;
				r["sex"] = o.Sex;
				r["avatar"] = AvatarUrl(req, o);
				r["score"] = S(o.BestScore);
				r["isFriend"] = IsFriend(p, o) ? 1 : 0;
				rows.Add(r);
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["players"] = rows;
			return Ok(d);
		}

		// The charge report: kept on the player's record.
		private Reply Charge(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			Dictionary<string, string> c = new Dictionary<string, string>();
			foreach (string k in new string[] { "devicetype", "ordertype", "orderid", "amount", "itemid", "success", "channel", "orderdate" })
			{
				c[k] = req[k];
			}
			p.Charges.Add(c);
			return Ok(null);
		}
	}
}
