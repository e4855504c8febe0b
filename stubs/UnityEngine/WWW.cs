// Stand-in for the engine's WWW download: a real HTTP GET run in the background, waited on by yielding it.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		readonly Task m_Task;

		public WWW(string url)
		{
			m_Task = Task.Run(async () =>
			{
				try
				{
					if (Application.internetReachability == NetworkReachability.NotReachable)
						throw new HttpRequestException("no internet connection");
					using (HttpResponseMessage response = await s_Client.GetAsync(url))
					{
						bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			});
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		/// <summary>Null on success, else what went wrong.</summary>
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Game time here runs far faster than the clock, so a coroutine that yields the download
		/// waits for it within the frame, as a frame of the engine would see a local server answer.
		/// </summary>
		public override bool keepWaiting { get { m_Task.Wait(); return !isDone; } }

		/// <summary>
		/// Gives the texture the size of the downloaded PNG.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

		/// <summary>Nothing native is held here; the response was released when it was read.</summary>
		public void Dispose() { }
	}
}
