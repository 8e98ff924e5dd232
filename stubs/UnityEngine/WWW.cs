// Stand-in for the Unity engine's WWW download (the real engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		// The client every download goes through; a host may swap it (for a proxy or a local handler).
		public static HttpClient client = new HttpClient();

		volatile bool mDone;
		string mError;
		byte[] mBytes;
		Texture2D mTexture;
		Dictionary<string, string> mHeaders = new Dictionary<string, string>();

		public WWW(string url)
		{
			Task.Run(() => Fetch(url));
		}

		async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
					{
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					mBytes = await response.Content.ReadAsByteArrayAsync();
					mHeaders = headers;
					if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			mDone = true;
		}

		public bool isDone { get { return mDone; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 here, while Unity's WWW reports fractions as the
		/// download runs.
		/// </summary>
		public float progress { get { return mDone ? 1f : 0f; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone && mBytes != null ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return mDone ? mHeaders : new Dictionary<string, string>(); } }

		public Texture2D texture
		{
			get
			{
				// The texture is built once and cached here, while Unity's WWW makes a new
				// Texture2D on each read.
				if (mTexture == null && mDone && mError == null && mBytes != null && mBytes.Length > 0)
				{
					mTexture = new Texture2D { bytes = mBytes };
				}
				return mTexture;
			}
		}
	}
}
