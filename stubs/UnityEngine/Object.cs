// Stands in for Unity's object model: Object, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.m_Destroyed, bn = (object)b == null || b.m_Destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_Destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Only the name here; Unity's ToString also appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		internal object CloneMembers() { return MemberwiseClone(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = go.Clone();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Player.BringLive(copy);
			if (original is GameObject) return copy;
			return copy.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj) { if (obj != null) Player.ScheduleDestroy(obj); }

		/// <summary>
		/// A child object makes its root survive here; Unity applies DontDestroyOnLoad to root
		/// objects only and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.m_KeepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Player.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled)) return (T)(object)c;
			}
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		// Placeholder assets are plain text; each asset type reads its own lines.
		protected internal virtual void ReadAsset(string[] lines) { }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour && ((MonoBehaviour)this).m_Awoken && gameObject.activeInHierarchy)
					((MonoBehaviour)this).Call(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name) { m = mi; break; }
			s_Methods[key] = m;
			return m;
		}

		// Calls a Unity message (Awake, Start, Update, OnPress...) if this behaviour declares it.
		internal object Call(string message, params object[] args)
		{
			MethodInfo m = FindMethod(GetType(), message);
			if (m == null) return null;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			try { return m.Invoke(this, pass); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			// On an inactive object this gives back an already finished Coroutine without any
			// message; Unity refuses the call and logs an error.
			if (!gameObject.activeInHierarchy) { co.m_Done = true; return co; }
			m_Coroutines.Add(co);
			co.Begin();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Call(methodName));
		}
	}
}
