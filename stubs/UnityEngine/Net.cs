// Stand-in for the game engine's WWW download and Ping (UnityEngine). WWW fetches at once: http and
// https through HttpClient, sent to Host.server instead when the host set one; file:// from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public readonly bool isDone = true;
		public readonly byte[] bytes = new byte[0];
		public readonly string error;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				Uri uri = new Uri(url);
				if (Host.server != null) uri = new Uri(new Uri(Host.server), uri.PathAndQuery);
				using (HttpResponseMessage response = client.GetAsync(uri).Result)
				{
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture { get { return new Texture2D { bytes = bytes }; } }

		/// <summary>The download ended in the constructor and its response is closed: nothing is held.</summary>
		public void Dispose()
		{
		}
	}

	/// <summary>Only referenced by the game, never run.</summary>
	public class Ping
	{
		public Ping(string address)
		{
		}

		public bool isDone { get { return false; } }
	}
}
