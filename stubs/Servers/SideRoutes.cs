// Stand-in for the game's servers: pay server (/server/...), images, and the root "/" (push/id, ip, time GETs; protobuf POSTs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Servers
{
	public partial class GameServers
	{
		private class PushPlayer
		{
			public string Platform;
			public string Name;
			public string Token;
		}

		private readonly Dictionary<string, PushPlayer> pushPlayers = new Dictionary<string, PushPlayer>();
		private int nextPushId = 1;

		private void AddSideRoutes()
		{
			routes["/"] = Root;
			routes["/event_time"] = EventTime;
			routes["/server/images.jpeg"] = delegate(Request req) { return Bytes(BlankImage, "image/png"); };
			routes["/server/mobilepay/ybpayorderid.php"] = NewOrder;
			routes["/server/zone.php"] = Zone;
			routes["/server/alipayok/index.php"] = Alipay;
		}

		// POST: the protobuf service; GET: ?id=1 new player id ("id=N\n"), ?myid=&myplatform=&myname= and
		// ?id=&token= reports, ?getIp the caller's address, ?utc=1 the server's UTC time.
		private Reply Root(Request req)
		{
			if (req.Method == "POST")
			{
				return Bytes(ProtoService.Handle(req.Body) ?? new byte[0], "application/octet-stream");
			}
			if (req.Fields.ContainsKey("getIp"))
			{
				return Text(req.RemoteIp);
			}
			if (req.Fields.ContainsKey("utc"))
			{
				return Text(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
			}
			if (req.Has("myid"))
			{
				PushPlayer pp = Push(req["myid"]);
				pp.Platform = req["myplatform"];
				pp.Name = req["myname"];
				return Text("ok");
			}
			if (req.Has("id") && req.Fields.ContainsKey("token"))
			{
				Push(req["id"]).Token = req["token"];
				return Text("ok");
			}
			if (req.Has("id"))
			{
				string id = (nextPushId++).ToString(CultureInfo.InvariantCulture);
				while (pushPlayers.ContainsKey(id))
				{
					id = (nextPushId++).ToString(CultureInfo.InvariantCulture);
				}
				pushPlayers[id] = new PushPlayer();
				return Text("id=" + id + "\n");
			}
			Reply r = Text("not found");
			r.Status = 404;
			return r;
		}

		private PushPlayer Push(string id)
		{
			PushPlayer pp;
			if (!pushPlayers.TryGetValue(id, out pp))
			{
				pp = new PushPlayer();
				pushPlayers[id] = pp;
			}
			return pp;
		}

		// No event is scheduled on this server, so the end date is empty.
		private Reply EventTime(Request req)
		{
			return Text(string.Empty);
		}

		private Reply Avatar(Request req)
		{
			string name = req.Path.Substring("/server/avatar/".Length);
			int dot = name.IndexOf('.');
			Player p = FindPlayer(dot < 0 ? name : name.Substring(0, dot));
			if (p == null || p.Face == null)
			{
				return Bytes(BlankImage, "image/png");
			}
			bool png = p.Face.Length > 4 && p.Face[0] == 137 && p.Face[1] == 80;
			return Bytes(p.Face, png ? "image/png" : "image/jpeg");
		}

		// Answers the new order id as text.
		private Reply NewOrder(Request req)
		{
			Order o = new Order();
			o.OrderId = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + (nextOrder++).ToString("D4", CultureInfo.InvariantCulture);
			o.Uid = req["uid"];
			o.ItemId = req["itemid"];
			orders[o.OrderId] = o;
			return Text(o.OrderId);
		}

		// type=checkorder: no payment can be made here, so every order, known or not, answers unpaid (a "faild" result).
		private Reply Zone(Request req)
		{
			if (req["type"] != "checkorder")
			{
				Reply r = Text("not found");
				r.Status = 404;
				return r;
			}
			return Text("{\"result\":\"faild\",\"orderid\":\"" + req["orderid"] + "\"}");
		}

		// The pay page the game opens in a web view: no payment can be made here, so the order stays unpaid.
		private Reply Alipay(Request req)
		{
			Reply page = Text("<html><body>" + (orders.ContainsKey(req["orderid"]) ? "未支付" : "订单不存在") + "</body></html>");
			page.ContentType = "text/html; charset=utf-8";
			return page;
		}
	}
}
