// Stand-in for the Unity engine: WWW and WWWForm. A WWW fetches its address for real in the background
// (System.Net.Http; a WWWForm makes it a form POST; file:// and plain paths are read from disk); a coroutine that
// yields it resumes once it is done; the host runs frames faster than real time, so a frame that a coroutine spends
// waiting on one lasts up to its real length (WaitFrame). Asset bundles can't be had here, so assetBundle is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		// application/x-www-form-urlencoded body.
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly string m_url;
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, (WWWForm)null) { }

		public WWW(string url, WWWForm form)
		{
			m_url = url;
			m_task = Task.Run(() => Fetch(form != null ? form.data : null));
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(m_url, UriKind.Absolute, out uri) || uri.IsFile)
				{
					string path = uri != null && uri.IsFile ? uri.LocalPath : m_url;
					m_bytes = File.ReadAllBytes(path);
					return;
				}
				HttpResponseMessage resp;
				if (postData != null)
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					resp = await s_client.PostAsync(uri, content, m_cancel.Token).ConfigureAwait(false);
				}
				else
				{
					resp = await s_client.GetAsync(uri, m_cancel.Token).ConfigureAwait(false);
				}
				m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!resp.IsSuccessStatusCode)
					m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = e is OperationCanceledException ? "aborted" : e.Message;
			}
		}

		public string url { get { return m_url; } }

		public bool isDone { get { return m_task.IsCompleted; } }

		// Waits for the answer for up to the real length of a frame; true when done.
		internal bool WaitFrame()
		{
			return m_task.Wait(TimeSpan.FromSeconds(EngineHost.FrameStep));
		}

		// Null while loading and after success.
		public string error { get { return isDone ? m_error : null; } }

		public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		public AssetBundle assetBundle
		{
			get
			{
				Debug.LogWarning("WWW.assetBundle (" + m_url + "): asset bundles can't be had here");
				return null;
			}
		}

		// A clip named after the address that keeps no sound (nothing is played here).
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileNameWithoutExtension(m_url);
			return clip;
		}

		public void Dispose()
		{
			m_cancel.Cancel();
		}
	}
}
