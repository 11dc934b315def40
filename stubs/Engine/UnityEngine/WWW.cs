// Stand-in for the Unity engine: WWW, a real HTTP GET run in the background; a coroutine that
// yields it resumes when it is done.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		private volatile bool done;
		private byte[] body = new byte[0];
		private string failure;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = await client.GetAsync(url);
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception ex)
				{
					failure = ex.Message;
				}
				done = true;
			});
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		/// <summary>Null when the request succeeded.</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		public string text
		{
			get { return done ? Encoding.UTF8.GetString(body) : ""; }
		}

		public byte[] bytes
		{
			get { return done ? body : new byte[0]; }
		}

		public Texture2D texture
		{
			get { return new Texture2D(); }
		}

		public AssetBundle assetBundle
		{
			get { return new AssetBundle(); }
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace("+", " "));
		}
	}
}
