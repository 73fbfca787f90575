// Stands in for Unity's GameObject: components, activation, lookup by name, messages, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_KeepOnLoad, m_Live;
		Transform m_Transform;

		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (live) { m_Live = true; Player.Register(this); }
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (m_Live && was != activeInHierarchy) Player.ActivationChanged(this, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_Live && activeInHierarchy && c is MonoBehaviour) Player.Wake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T && !c.m_Destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components) if (c is T && !c.m_Destroyed) found.Add((T)(object)c);
			foreach (Transform child in transform.m_Children) child.gameObject.Collect(found, includeInactive);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Player.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A name that no behaviour declares is silently ignored here, whereas Unity's default
			// SendMessage logs a missing-receiver error.
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), methodName);
					if (m != null) ((MonoBehaviour)c).Call(methodName, value);
				}
		}

		// Deep copy of this object tree; references into the tree are pointed at the copies.
		internal GameObject Clone()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return copy;
		}

		GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name, false);
			copy.tag = tag;
			copy.m_Active = m_Active;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyLocal(transform);
			if (parent != null) { copy.transform.m_Parent = parent; parent.m_Children.Add(copy.transform); }
			foreach (Component c in m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.m_GameObject = copy;
				copy.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in transform.m_Children) child.gameObject.CopyTree(copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Stand-in components copy all their state; game components copy what Unity serializes.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || t.Assembly == typeof(Object).Assembly || f.GetCustomAttribute<SerializeField>() != null)
						f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			// A plain serialized class of the game is copied too, as Unity copies it.
			if (value != null && value.GetType().IsClass && !(value is Delegate) && value.GetType().Assembly != typeof(object).Assembly)
				return s_Clone.Invoke(value, null);
			IList l = value as IList;
			if (l != null && value.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			// A dictionary lands here and is shared with the original; Unity does not serialize
			// dictionaries, so its copy keeps none of their contents.
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
