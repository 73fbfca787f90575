// Stands in for Unity's coroutines and waits: Coroutine, WaitForSeconds, AsyncOperation, WWW (real HTTP).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		object m_Wait;
		float m_WaitUntil;
		internal bool m_Done;
		internal int m_LastFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator root) { m_Owner = owner; m_Root = root; }

		internal void Begin() { m_Stack.Push(m_Root); Advance(); }

		internal bool Ready
		{
			get
			{
				if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
				if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
				if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
				if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
				// Any other yield, null included, is ready at once here. Yield types that Unity
				// treats specially, such as WaitForEndOfFrame, get no wait of their own, though
				// Player still advances a coroutine at most once a frame.
				return true;
			}
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested.
		internal void Advance()
		{
			m_LastFrame = Time.frameCount;
			try
			{
				while (!m_Done)
				{
					if (m_Stack.Count == 0) { m_Done = true; return; }
					IEnumerator top = m_Stack.Peek();
					if (!top.MoveNext()) { m_Stack.Pop(); continue; }
					object cur = top.Current;
					if (cur is IEnumerator) { m_Stack.Push((IEnumerator)cur); continue; }
					m_Wait = cur;
					if (cur is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)cur).m_Seconds;
					return;
				}
			}
			catch (Exception e)
			{
				m_Done = true;
				Player.Report(e);
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		internal readonly Task m_Task;
		string m_Text = "", m_Error;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				// Of the headers, only Content-Type is sent in this stub; Unity's WWW sends every
				// header given.
				if (headers != null && headers.ContainsKey("Content-Type"))
					request.Content.Headers.TryAddWithoutValidation("Content-Type", headers["Content-Type"]);
			}
			m_Task = Send(request);
			Player.Track(this);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false);
				m_Text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		public string text { get { return isDone ? m_Text : ""; } }
		public string error { get { return isDone ? m_Error : null; } }
		public void Dispose() { m_Cancel.Cancel(); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
