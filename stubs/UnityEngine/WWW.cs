// Stand-in of the Unity engine: WWW and WWWForm, doing the real HTTP request (blocking, done at once;
// failing without a request while EngineHost.Reachability is NotReachable).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		/// <summary>application/x-www-form-urlencoded</summary>
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		/// <summary>null on success; the message on failure or on a non-2xx status.</summary>
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>The body's image, or an 8x8 texture when it is none (as Unity).</summary>
		public Texture2D texture { get { return (bytes != null ? Texture2D.FromImage(bytes) : null) ?? new Texture2D(8, 8); } }

		/// <summary>GET.</summary>
		public WWW(string url) : this(url, (byte[])null) { }

		/// <summary>POST of the form.</summary>
		public WWW(string url, WWWForm form) : this(url, form.data) { }

		/// <summary>POST when postData is not null (form-urlencoded unless headers say otherwise), else GET.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers = null)
		{
			this.url = url;
			try
			{
				if (EngineHost.Reachability == NetworkReachability.NotReachable) throw new HttpRequestException("Network not reachable");
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (req.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage resp = client.Send(req))
				{
					MemoryStream ms = new MemoryStream();
					resp.Content.ReadAsStream().CopyTo(ms);
					bytes = ms.ToArray();
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is OperationCanceledException ? "Request timeout" : e.Message;
			}
			isDone = true;
		}
	}
}
