// Stand-in for Unity (UnityEngine): WWW and WWWForm, real HTTP through HttpClient to EngineHost.ServerBaseUrl (the URL's path and query kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Requests run on the thread pool and finish only when the frame loop's AwaitInFlight waits
	/// for them, so a response never arrives partway through a frame; a request can never be
	/// aborted once sent.
	/// </summary>
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public struct Hash128
	{
		readonly ulong m_U64_0;
		readonly ulong m_U64_1;
		public Hash128(ulong u64_0, ulong u64_1) { m_U64_0 = u64_0; m_U64_1 = u64_1; }
		public override string ToString() { return m_U64_0.ToString("x16") + m_U64_1.ToString("x16"); }
	}

	public class WWWForm
	{
		sealed class Field
		{
			internal string Name;
			internal byte[] Data;
			internal string FileName;
			internal string MimeType;
		}

		readonly List<Field> m_Fields = new List<Field>();
		readonly string m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
		bool m_Binary;

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { m_Fields.Add(new Field { Name = fieldName, Data = e.GetBytes(value ?? "") }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Binary = true;
			m_Fields.Add(new Field { Name = fieldName, Data = contents ?? new byte[0], FileName = fileName ?? fieldName + ".dat", MimeType = mimeType ?? "application/octet-stream" });
		}

		// Content-Type: multipart/form-data once binary data was added, else application/x-www-form-urlencoded.
		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = m_Binary ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream body = new MemoryStream();
				if (!m_Binary)
				{
					for (int i = 0; i < m_Fields.Count; i++)
					{
						string part = (i > 0 ? "&" : "") + WebUtility.UrlEncode(m_Fields[i].Name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(m_Fields[i].Data));
						Write(body, part);
					}
					return body.ToArray();
				}
				foreach (Field f in m_Fields)
				{
					Write(body, "--" + m_Boundary + "\r\n");
					if (f.FileName == null)
						Write(body, "Content-Type: text/plain; charset=\"utf-8\"\r\nContent-Disposition: form-data; name=\"" + f.Name + "\"\r\n\r\n");
					else
						Write(body, "Content-Disposition: form-data; name=\"" + f.Name + "\"; filename=\"" + f.FileName + "\"\r\nContent-Type: " + f.MimeType + "\r\n\r\n");
					body.Write(f.Data, 0, f.Data.Length);
					Write(body, "\r\n");
				}
				Write(body, "--" + m_Boundary + "--\r\n");
				return body.ToArray();
			}
		}

		static void Write(MemoryStream s, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			s.Write(b, 0, b.Length);
		}
	}

	// A request that starts when it is made and completes on its own while frames run; a coroutine can yield it.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		// No proxy: every request goes to ServerBaseUrl, by default this machine.
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<Task> s_InFlight = new List<Task>();

		readonly string m_Url;
		volatile bool m_IsDone;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		AssetBundle m_AssetBundle;
		Texture2D m_Texture;

		public WWW(string url) { m_Url = url; Send(url, null, null); }
		public WWW(string url, WWWForm form) { m_Url = url; Send(url, form.data, form.headers); }
		public WWW(string url, byte[] postData) { m_Url = url; Send(url, postData, null); }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { m_Url = url; Send(url, postData, headers); }

		WWW(string url, AssetBundle bundle)
		{
			m_Url = url;
			m_AssetBundle = bundle;
			m_IsDone = true;
		}

		public override bool keepWaiting { get { return !m_IsDone; } }

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Progress here is only ever 0 or 1, while Unity's WWW reports fractions as the download
		/// goes on.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public float uploadProgress { get { return m_IsDone ? 1f : 0f; } }
		public string error { get { return m_IsDone ? m_Error : null; } }
		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string data { get { return text; } }
		public Dictionary<string, string> responseHeaders { get { return m_IsDone ? m_Headers : new Dictionary<string, string>(); } }
		public ThreadPriority threadPriority { get; set; }

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && m_IsDone && m_Error == null)
					m_AssetBundle = AssetBundle.LoadFromMemory(m_Bytes);
				return m_AssetBundle;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(m_Url) };
					LoadImageIntoTexture(m_Texture);
				}
				return m_Texture;
			}
		}

		public Texture2D textureNonReadable { get { return texture; } }
		/// <summary>
		/// This ignores the downloaded bytes and always gives a blank placeholder clip, where Unity
		/// decodes the audio from the response.
		/// </summary>
		public AudioClip audioClip { get { return (AudioClip)Placeholders.BlankAsset(typeof(AudioClip), Path.GetFileNameWithoutExtension(m_Url)); } }
		public Object oggVorbis { get { return audioClip; } }
		public Object movie { get { return null; } }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (m_IsDone && m_Bytes.Length > 0)
				tex.LoadImage(m_Bytes);
		}

		public void LoadUnityWeb() { }

		public void InitWWW(string url, byte[] postData, string[] iHeaders)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			for (int i = 0; i + 1 < iHeaders.Length; i += 2)
				headers[iHeaders[i]] = iHeaders[i + 1];
			Send(url, postData, headers);
		}

		/// <summary>
		/// This is an empty body, so the request keeps running; Unity's Dispose aborts it and frees
		/// its resources.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : WebUtility.UrlEncode(e == Encoding.UTF8 ? s : Encoding.UTF8.GetString(e.GetBytes(s))); }
		public static string UnEscapeURL(string s) { return s == null ? null : WebUtility.UrlDecode(s); }
		/// <summary>
		/// The encoding is ignored and UTF-8 decoding is used, where Unity decodes with the given
		/// encoding.
		/// </summary>
		public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }

		// Asset bundles are assets: the request completes at once with a blank bundle (listing the names shipped for it), without going to the network.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, AssetBundle.Downloaded(url)); }
		/// <summary>
		/// The CRC is ignored, so a wrong checksum never fails here as it does in Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return LoadFromCacheOrDownload(url, version); }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return LoadFromCacheOrDownload(url, 0); }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return LoadFromCacheOrDownload(url, 0); }

		// GET without post data, else POST; the response's status, headers and body are kept when it ends.
		void Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_IsDone = false;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, EngineHost.Rewrite(url));
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			Task task = Task.Run(() => Receive(request));
			lock (s_InFlight)
				s_InFlight.Add(task);
		}

		// The frame loop waits here for the requests in flight, so that on the frame clock an answer takes one frame.
		internal static void AwaitInFlight()
		{
			Task[] tasks;
			lock (s_InFlight)
			{
				tasks = s_InFlight.ToArray();
				s_InFlight.Clear();
			}
			if (tasks.Length > 0)
				Task.WaitAll(tasks, TimeSpan.FromSeconds(35));
		}

		async Task Receive(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_Headers = headers;
					m_Bytes = body;
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
			finally
			{
				request.Dispose();
				m_IsDone = true;
			}
		}
	}
}
