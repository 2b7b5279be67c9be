// Stand-in for the game engine's WWW: a GET, or a POST of bytes with headers, over HTTP (printed),
// or the reading of a local file (a path or a file:// URL). It runs in the background; a coroutine
// that yields it resumes once it is done. An answer other than 2xx sets error in the engine's
// form, "404 Not Found".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		internal Task task;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			EngineHost.requests.Add(this);
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				Debug.Log("WWW " + (postData == null ? "GET " : "POST ") + url);
				task = Send(url, postData, headers);
				return;
			}
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			if (File.Exists(path))
			{
				data = File.ReadAllBytes(path);
			}
			else
			{
				failure = "Couldn't open file " + path;
			}
			task = Task.CompletedTask;
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers)
					{
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						{
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data); }
		}
	}
}
