// Stands in for Unity's player loop, on virtual time: one Step() is one frame of FrameTime seconds.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Player
	{
		public static float FrameTime = 1f / 30f;
		// Exceptions thrown by game code inside the loop; Unity logs them and goes on, so does this.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Object> s_Destroy = new List<Object>();
		static readonly List<WWW> s_Requests = new List<WWW>();
		static Action s_Scene;

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static List<GameObject> LiveObjects() { return new List<GameObject>(s_Objects); }
		internal static void Track(WWW www) { lock (s_Requests) s_Requests.Add(www); }
		internal static void QueueScene(Action load) { s_Scene = load; }

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("[Exception] " + e);
		}

		static void Safe(MonoBehaviour b, string message, params object[] args)
		{
			try { b.Call(message, args); }
			catch (Exception e) { Report(e); }
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject root, bool activeOnly)
		{
			if (activeOnly && !root.activeInHierarchy) yield break;
			foreach (Component c in root.m_Components.ToArray()) if (c is MonoBehaviour) yield return (MonoBehaviour)c;
			foreach (Transform t in root.transform.m_Children.ToArray())
				foreach (MonoBehaviour b in Behaviours(t.gameObject, activeOnly)) yield return b;
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.m_Awoken) { b.m_Awoken = true; Safe(b, "Awake"); }
			if (b.enabled && !b.m_Destroyed) Safe(b, "OnEnable");
		}

		// Makes a built or copied tree part of the running scene: Awake and OnEnable on its active behaviours.
		public static void BringLive(GameObject root)
		{
			List<MonoBehaviour> wake = new List<MonoBehaviour>();
			MarkLive(root);
			foreach (MonoBehaviour b in Behaviours(root, true)) wake.Add(b);
			foreach (MonoBehaviour b in wake) Wake(b);
		}

		static void MarkLive(GameObject go)
		{
			if (!go.m_Live) Register(go);
			go.m_Live = true;
			foreach (Transform t in go.transform.m_Children) MarkLive(t.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (active) { foreach (MonoBehaviour b in Behaviours(go, true)) Wake(b); return; }
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				foreach (Coroutine co in b.m_Coroutines) co.m_Done = true;
				if (b.m_Awoken && b.enabled) Safe(b, "OnDisable");
			}
			foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.m_Active) ActivationChanged(t.gameObject, false);
		}

		internal static void ScheduleDestroy(Object obj) { if (!s_Destroy.Contains(obj)) s_Destroy.Add(obj); }

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			Component comp = obj as Component;
			if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null) Retire(b);
				comp.m_Destroyed = true;
				comp.gameObject.m_Components.Remove(comp);
				return;
			}
			GameObject go = (GameObject)obj;
			foreach (MonoBehaviour b in Behaviours(go, false)) Retire(b);
			go.transform.parent = null;
			Bury(go);
		}

		static void Retire(MonoBehaviour b)
		{
			foreach (Coroutine c in b.m_Coroutines) c.m_Done = true;
			if (!b.m_Awoken) return;
			if (b.isActiveAndEnabled) Safe(b, "OnDisable");
			Safe(b, "OnDestroy");
		}

		static void Bury(GameObject go)
		{
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			foreach (Transform t in go.transform.m_Children) Bury(t.gameObject);
		}

		internal static void UnloadScene()
		{
			foreach (GameObject go in LiveObjects())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad) DestroyNow(go);
		}

		// Runs one frame: pending HTTP answers arrive, a queued scene loads, then Start, physics,
		// Update, coroutines, LateUpdate and the destroys asked for during the frame.
		public static void Step()
		{
			Task[] pending;
			lock (s_Requests) { pending = s_Requests.ConvertAll(w => w.m_Task).ToArray(); s_Requests.Clear(); }
			// Every HTTP request started so far is awaited here, for up to ten seconds, so game
			// code sees it done on the coming frame; in Unity a request completes over however
			// many real frames it takes.
			Task.WaitAll(pending, TimeSpan.FromSeconds(10));

			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;

			if (s_Scene != null) { Action load = s_Scene; s_Scene = null; load(); }

			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects()) if (go.transform.parent == null) all.AddRange(Behaviours(go, true));

			foreach (MonoBehaviour b in all)
				if (!b.m_Destroyed && b.m_Awoken && !b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Safe(b, "Start"); }
			// No FixedUpdate is sent in this stub; Unity calls it on each fixed step, ahead of its
			// physics.
			Physics2D.Step(s_Objects);
			foreach (MonoBehaviour b in all) if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Safe(b, "Update");
			foreach (MonoBehaviour b in all)
			{
				foreach (Coroutine c in b.m_Coroutines.ToArray())
					if (!c.m_Done && c.m_LastFrame < Time.frameCount && c.Ready) c.Advance();
				b.m_Coroutines.RemoveAll(c => c.m_Done);
			}
			foreach (MonoBehaviour b in all) if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Safe(b, "LateUpdate");

			Input.s_Up.Clear();
			while (s_Destroy.Count > 0)
			{
				Object o = s_Destroy[0];
				s_Destroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

		public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameTime)); }

		// Steps until the condition holds; false when it did not within maxFrames.
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		// The key reads as released (Input.GetKeyUp) during the next frame.
		public static void PressKey(KeyCode key) { Input.s_Up.Add(key); }

		public static void ApplicationPause(bool paused)
		{
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Safe((MonoBehaviour)c, "OnApplicationPause", paused);
		}

		// Destroys every object and restarts the clock, so each test starts from an empty player.
		public static void Reset()
		{
			foreach (GameObject go in LiveObjects()) if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Destroy.Clear();
			s_Scene = null;
			Exceptions.Clear();
			Input.s_Up.Clear();
			Physics2D.Reset();
			Time.timeScale = 1f;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Application.OpenedURLs.Clear();
			Application.QuitRequested = false;
		}
	}
}
