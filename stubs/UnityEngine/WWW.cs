// Stand-in for Unity's WWW and WWWForm: real HTTP requests (or file reads for file:// addresses) queued on construction; isDone flips when they finish.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		// A connection per request: one kept from a server since restarted on the same address would fail the next request.
		static readonly HttpClient s_Client = new HttpClient { DefaultRequestHeaders = { ConnectionClose = true } };

		readonly string m_Url;
		volatile bool m_Done;
		Task m_Task;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.m_Fields)) { }
		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData ?? new byte[0])) { }

		// The game's requests go out one after another, in the order it made them (a rank asked in the frame of an upload comes after it).
		static Task s_Last = Task.CompletedTask;
		static readonly object s_LastLock = new object();

		WWW(string url, HttpContent content)
		{
			m_Url = url;
			lock (s_LastLock)
				m_Task = s_Last = s_Last.ContinueWith(_ => Fetch(content)).Unwrap();
		}

		// Waits for the requests made so far: the host lets them finish before it stops the servers' stand-in, so none is left
		// to knock at its closed port.
		public static void StandInWaitAll()
		{
			Task last;
			lock (s_LastLock)
				last = s_Last;
			last.Wait();
		}

		async Task Fetch(HttpContent content)
		{
			try
			{
				if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					m_Bytes = await System.IO.File.ReadAllBytesAsync(new Uri(m_Url).LocalPath);
				else
				{
					using (HttpResponseMessage r = content == null ? await s_Client.GetAsync(m_Url) : await s_Client.PostAsync(m_Url, content))
					{
						m_Bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode)
							m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
				m_Bytes = new byte[0];
			}
			m_Done = true;
		}

		// Unity caches bundles; here it is a plain download of the address.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		// Frames run on simulated time, not the wall clock: asking isDone waits for the request, so it ends by the frame that asks.
		public bool isDone { get { m_Task.Wait(); return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }

		// A new texture on each read, as in Unity: the downloaded image when it is a PNG this stand-in can read, else a blank placeholder.
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (m_Done)
				tex.LoadImage(m_Bytes);
		}

		// This stand-in cannot read asset bundle files.
		public AssetBundle assetBundle { get { return null; } }

		public void Dispose() { }
	}
}
