// Stand-in for the game's servers: HTTP listener on 127.0.0.1, routing, form parsing and the JSON/PNG writers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
	public partial class GameServers
	{
		public class Request
		{
			public string Method;
			public string Path;
			public string Authority;
			public string RemoteIp;
			public byte[] Body;
			public Dictionary<string, string> Fields = new Dictionary<string, string>();

			public string this[string name]
			{
				get
				{
					string v;
					return Fields.TryGetValue(name, out v) ? v : string.Empty;
				}
			}

			public bool Has(string name)
			{
				return Fields.ContainsKey(name) && Fields[name] != string.Empty;
			}
		}

		public class Reply
		{
			public int Status = 200;
			public string ContentType = "text/plain; charset=utf-8";
			public byte[] Body = new byte[0];
		}

		private HttpListener listener;
		private Thread loop;
		private readonly object gate = new object();
		private readonly Dictionary<string, Func<Request, Reply>> routes = new Dictionary<string, Func<Request, Reply>>(StringComparer.OrdinalIgnoreCase);

		public int Port { get; private set; }

		public GameServers()
		{
			AddUserRoutes();
			AddGameRoutes();
			AddSideRoutes();
		}

		public int Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			LoadState();
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			loop = new Thread(Serve);
			loop.IsBackground = true;
			loop.Start();
			return port;
		}

		public void Stop()
		{
			if (listener == null)
			{
				return;
			}
			HttpListener l = listener;
			listener = null;
			try
			{
				l.Stop();
				l.Close();
			}
			catch (Exception)
			{
			}
			// A request under way finishes and saves first; one that comes after changes no saved state.
			lock (gate)
			{
				StateFile = null;
			}
		}

		private void Serve()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = l.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Answer(ctx); });
			}
		}

		private void Answer(HttpListenerContext ctx)
		{
			Reply reply;
			try
			{
				Request req = Read(ctx.Request);
				lock (gate)
				{
					reply = Dispatch(req);
					SaveState();
				}
			}
			catch (Exception e)
			{
				reply = Text(e.Message);
				reply.Status = 500;
			}
			try
			{
				ctx.Response.StatusCode = reply.Status;
				ctx.Response.ContentType = reply.ContentType;
				ctx.Response.ContentLength64 = reply.Body.Length;
				ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
				ctx.Response.OutputStream.Close();
			}
			catch (Exception)
			{
			}
		}

		private Reply Dispatch(Request req)
		{
			Func<Request, Reply> handler;
			if (routes.TryGetValue(req.Path, out handler))
			{
				return handler(req);
			}
			if (req.Path.StartsWith("/server/avatar/", StringComparison.OrdinalIgnoreCase))
			{
				return Avatar(req);
			}
			Reply missing = Text("not found");
			missing.Status = 404;
			return missing;
		}

		private static Request Read(HttpListenerRequest r)
		{
			Request req = new Request();
			req.Method = r.HttpMethod;
			req.Path = r.Url.AbsolutePath;
			req.Authority = r.Url.Authority;
			req.RemoteIp = r.RemoteEndPoint.Address.ToString();
			using (MemoryStream ms = new MemoryStream())
			{
				if (r.HasEntityBody)
				{
					r.InputStream.CopyTo(ms);
				}
				req.Body = ms.ToArray();
			}
			ParseQuery(r.Url.Query.TrimStart('?'), req.Fields);
			string type = r.ContentType ?? string.Empty;
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				ParseMultipart(req.Body, type, req.Fields);
			}
			else if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
			{
				ParseQuery(Encoding.UTF8.GetString(req.Body), req.Fields);
			}
			return req;
		}

		private static void ParseQuery(string text, Dictionary<string, string> into)
		{
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
				into[key] = value;
			}
		}

		private static void ParseMultipart(byte[] body, string contentType, Dictionary<string, string> into)
		{
			int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (b < 0)
			{
				return;
			}
			string boundary = "--" + contentType.Substring(b + 9).Trim('"', ' ');
			string text = Encoding.UTF8.GetString(body);
			foreach (string part in text.Split(new string[] { boundary }, StringSplitOptions.None))
			{
				int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (head < 0)
				{
					continue;
				}
				string headers = part.Substring(0, head);
				int n = headers.IndexOf(" name=", StringComparison.OrdinalIgnoreCase);
				if (n < 0)
				{
					continue;
				}
				string name = headers.Substring(n + 6).Split(';', '\r', '\n')[0].Trim('"');
				string value = part.Substring(head + 4);
				if (value.EndsWith("\r\n", StringComparison.Ordinal))
				{
					value = value.Substring(0, value.Length - 2);
				}
				into[name] = value;
			}
		}

		public static Reply Text(string text)
		{
			Reply r = new Reply();
			r.Body = Encoding.UTF8.GetBytes(text);
			return r;
		}

		public static Reply Bytes(byte[] data, string contentType)
		{
			Reply r = new Reply();
			r.Body = data;
			r.ContentType = contentType;
			return r;
		}

		// The game's replies: {"result":"10000","msg":...,"data":{...}}; any other result is a refusal.
		public static Reply Ok(Dictionary<string, object> data)
		{
			return JsonReply("10000", "success", data);
		}

		public static Reply Fail(string code, string msg)
		{
			return JsonReply(code, msg, null);
		}

		private static Reply JsonReply(string code, string msg, Dictionary<string, object> data)
		{
			Dictionary<string, object> o = new Dictionary<string, object>();
			o["result"] = code;
			o["msg"] = msg;
			if (data != null)
			{
				o["data"] = data;
			}
			Reply r = Text(Json(o));
			r.ContentType = "application/json; charset=utf-8";
			return r;
		}

		public static string Json(object value)
		{
			StringBuilder sb = new StringBuilder();
			WriteJson(sb, value);
			return sb.ToString();
		}

		private static void WriteJson(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string)
			{
				sb.Append('"');
				foreach (char c in (string)value)
				{
					switch (c)
					{
						case '"': sb.Append("\\\""); break;
						case '\\': sb.Append("\\\\"); break;
						case '\n': sb.Append("\\n"); break;
						case '\r': sb.Append("\\r"); break;
						case '\t': sb.Append("\\t"); break;
						default:
							if (c < ' ')
							{
								sb.Append("\\u").Append(((int)c).ToString("x4"));
							}
							else
							{
								sb.Append(c);
							}
							break;
					}
				}
				sb.Append('"');
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					WriteJson(sb, e.Key.ToString());
					sb.Append(':');
					WriteJson(sb, e.Value);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					WriteJson(sb, item);
				}
				sb.Append(']');
			}
			else
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}

		// A small blank (white, opaque) PNG, written out with zlib and CRC-32.
		private static byte[] blankImage;

		public static byte[] BlankImage
		{
			get
			{
				if (blankImage == null)
				{
					blankImage = MakePng(4, 4);
				}
				return blankImage;
			}
		}

		private static byte[] MakePng(int w, int h)
		{
			byte[] raw = new byte[h * (1 + w * 4)];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w * 4; x++)
				{
					raw[y * (1 + w * 4) + 1 + x] = 255;
				}
			}
			byte[] packed;
			using (MemoryStream ms = new MemoryStream())
			{
				using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
				{
					z.Write(raw, 0, raw.Length);
				}
				packed = ms.ToArray();
			}
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, w);
			PutInt(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = 6;
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				Chunk(png, "IHDR", ihdr);
				Chunk(png, "IDAT", packed);
				Chunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		private static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			PutInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(td, 0);
			data.CopyTo(td, 4);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in td)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			crc ^= 0xFFFFFFFF;
			byte[] c = new byte[4];
			PutInt(c, 0, (int)crc);
			s.Write(c, 0, 4);
		}
	}
}
