// Stand-in for the game's servers: the account routes index.php/user/* and the start-up info index.php/index/getInfo.
using System;
using System.Collections.Generic;

namespace Servers
{
	public partial class GameServers
	{
		private const string BadToken = "10002";
		private const string NotFound = "10001";

		private void AddUserRoutes()
		{
			routes["/index.php/index/getInfo"] = GetInfo;
			routes["/index.php/user/active"] = Active;
			routes["/index.php/user/login"] = Login;
			routes["/index.php/user/userVerification"] = Verify;
			routes["/index.php/user/changePassword"] = ChangePassword;
			routes["/index.php/user/changeSafeInfo"] = ChangeSafeInfo;
			routes["/index.php/user/changeUserInfo"] = ChangeUserInfo;
			routes["/index.php/user/changeHeadImg"] = ChangeHeadImg;
			routes["/index.php/user/addFriend"] = AddFriend;
			routes["/index.php/user/agreeFriend"] = AgreeFriend;
			routes["/index.php/user/getUserInfo"] = GetUserInfo;
		}

		// url: the address this request reached, so the game keeps talking to this server; version 0: no forced update.
		private Reply GetInfo(Request req)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["url"] = "http://" + req.Authority + "/";
			d["version"] = 0;
			d["download"] = string.Empty;
			return Ok(d);
		}

		private static Dictionary<string, object> UidToken(Player p)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["uid"] = p.Uid;
			d["token"] = p.Token;
			return d;
		}

		// Registers the device on first use; the same device gets its account back.
		private Reply Active(Request req)
		{
			string device = req["iemi"] + "|" + req["mac"];
			foreach (Player p in players.Values)
			{
				if (p.Device == device)
				{
					return Ok(UidToken(p));
				}
			}
			return Ok(UidToken(NewPlayer(device)));
		}

		private Player FindBy(string username, string email, string mobile)
		{
			foreach (Player p in players.Values)
			{
				if ((username != string.Empty && p.Username == username) || (email != string.Empty && p.Email == email) || (mobile != string.Empty && p.Mobile == mobile))
				{
					return p;
				}
			}
			return null;
		}

		private Reply Login(Request req)
		{
			string type = req["type"];
			Player p = FindBy(type == "1" ? req["username"] : string.Empty, type == "2" ? req["email"] : string.Empty, type == "3" ? req["mobile"] : string.Empty);
			if (p == null || p.Password == null || p.Password != req["password"])
			{
				return Fail("10003", "用户名或密码错误");
			}
			return Ok(UidToken(p));
		}

		private Reply Verify(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			return Ok(UidToken(p));
		}

		private Reply ChangePassword(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			if (p.Password != null && p.Password != req["oldpass"])
			{
				return Fail("10003", "原密码错误");
			}
			if (req["newpass"] == string.Empty)
			{
				return Fail(NotFound, "新密码为空");
			}
			p.Password = req["newpass"];
			return Ok(null);
		}

		private Reply ChangeSafeInfo(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			Player other = FindBy(string.Empty, req["email"], req["mobile"]);
			if (other != null && other != p)
			{
				return Fail("10004", "邮箱或手机号已被使用");
			}
			if (req.Has("email"))
			{
				p.Email = req["email"];
			}
			if (req.Has("mobile"))
			{
				p.Mobile = req["mobile"];
			}
			return Ok(null);
		}

		private Reply ChangeUserInfo(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			if (req.Has("username"))
			{
				Player other = FindBy(req["username"], string.Empty, string.Empty);
				if (other != null && other != p)
				{
					return Fail("10004", "用户名已存在");
				}
				if (p.NameSet && req["username"] != p.Username)
				{
					return Fail("10004", "用户名只能修改一次");
				}
				p.NameSet = true;
				p.Username = req["username"];
			}
			if (req.Has("sex"))
			{
				p.Sex = req["sex"];
			}
			if (req.Has("age"))
			{
				p.Age = req["age"];
			}
			if (req.Has("constellation"))
			{
				p.Constellation = req["constellation"];
			}
			if (req.Has("sign"))
			{
				p.Sign = req["sign"];
			}
			return Ok(null);
		}

		private Reply ChangeHeadImg(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			try
			{
				p.Face = Convert.FromBase64String(req["image"].Replace(' ', '+'));
			}
			catch (FormatException)
			{
				return Fail(NotFound, "图片数据错误");
			}
			return Ok(null);
		}

		private Reply AddFriend(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			Player to = FindBy(req["username"], req["email"], req["mobile"]);
			if (to == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			if (to == p)
			{
				return Fail("10004", "不能添加自己为好友");
			}
			if (p.Friends.Contains(to.Uid))
			{
				return Fail("10004", "已经是好友");
			}
			if (to.StatusFriend == "0")
			{
				return Fail("10004", "对方拒绝好友请求");
			}
			foreach (Message m in to.Messages)
			{
				if (m.Type == "1" && m.FromUid == p.Uid && m.Status == "0")
				{
					return Fail("10004", "好友请求已发送");
				}
			}
			Post(to, "1", p.Uid, "好友请求", p.Username + " 请求加您为好友", "0");
			return Ok(null);
		}

		private Reply AgreeFriend(Request req)
		{
			Player p = Authorized(req);
			if (p == null)
			{
				return Fail(BadToken, "登录已失效");
			}
			Player from = FindPlayer(req["friendId"]);
			Message ask = null;
			foreach (Message m in p.Messages)
			{
				if (m.Type == "1" && m.FromUid == req["friendId"] && m.Status == "0")
				{
					ask = m;
				}
			}
			if (from == null || ask == null)
			{
				return Fail(NotFound, "没有该好友请求");
			}
			ask.Status = "1";
			p.Friends.Add(from.Uid);
			from.Friends.Add(p.Uid);
			Post(from, "2", p.Uid, "好友请求", p.Username + " 接受了您的好友请求", "2");
			return Ok(null);
		}

		private Reply GetUserInfo(Request req)
		{
			Player p = FindPlayer(req["uid"]);
			if (p == null)
			{
				return Fail(NotFound, "用户不存在");
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["username"] = p.Username;
			d["sex"] = p.Sex;
			d["age"] = p.Age;
			d["constellation"] = p.Constellation;
			d["sign"] = p.Sign;
			d["avatar"] = AvatarUrl(req, p);
			d["isCanModifyUsername"] = !p.NameSet;
			d["isSetPass"] = p.Password != null;
			if (p.Mobile != null)
			{
				d["mobile"] = p.Mobile;
			}
			if (p.Email != null)
			{
				d["email"] = p.Email;
			}
			return Ok(d);
		}
	}
}
