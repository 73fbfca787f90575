// Stands in for Unity's Resources folder and assets: TextAsset, Sprite, Font, AudioClip, placeholder assets and .prefab views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return new UTF8Encoding(false).GetString(bytes); } }
	}

	public class Sprite : Object
	{
		internal int m_Width, m_Height;
	}

	public class Font : Object { }

	public static class Resources
	{
		// Unity's Assets/Resources: the folder Resources beside the program unless the host sets it.
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A missing file gives null, as in Unity.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(candidate) != file) continue;
				Object asset;
				if (!s_Cache.TryGetValue(candidate, out asset))
				{
					asset = Read(candidate);
					if (asset == null) continue;
					asset.name = file;
					s_Cache[candidate] = asset;
				}
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static Object Read(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab":
					return View.Build(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
				case ".bytes":
				case ".txt":
					return new TextAsset { bytes = File.ReadAllBytes(file) };
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					Sprite sprite = new Sprite();
					if (png.Length >= 24) { sprite.m_Width = BigEndian(png, 16); sprite.m_Height = BigEndian(png, 20); }
					return sprite;
				case ".ttf":
					return new Font();
				case ".wav":
					byte[] wav = File.ReadAllBytes(file);
					return new AudioClip { length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
				case ".asset":
					string[] lines = File.ReadAllLines(file);
					ScriptableObject so = (ScriptableObject)Activator.CreateInstance(View.FindType(lines[0].Trim()));
					so.ReadAsset(lines);
					return so;
			}
			return null;
		}

		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}

	// Builds object trees from view text (.prefab files and the host's scenes). A line without ':' lists the
	// root's components; "Child/Path: Type Type key=value @Field" lines add children. key=value sets a member
	// of the component before it (an asset member takes a Resources path; else tag, active, pos or scale of the object); @Field wires that field of
	// the root's behaviours to the child. Then every public GameObject/Component field of the root's
	// behaviours still null is wired to the child of that name, created if absent, as the inspector would.
	public static class View
	{
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		public static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name) ?? a.GetType("UnityEngine." + name)) != null) break;
			if (t == null) throw new ArgumentException("No type " + name);
			return s_Types[name] = t;
		}

		// The tree is not live: Player.BringLive (or Instantiate of it) makes it run.
		public static GameObject Build(string name, string text)
		{
			GameObject root = new GameObject(name, false);
			Dictionary<string, GameObject> aliases = new Dictionary<string, GameObject>();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				GameObject go = root;
				int colon = line.IndexOf(':');
				if (colon >= 0)
				{
					go = Child(root, line.Substring(0, colon).Trim());
					line = line.Substring(colon + 1);
				}
				Component last = null;
				foreach (string token in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = token.IndexOf('=');
					if (token.StartsWith("@")) aliases[token.Substring(1)] = go;
					else if (eq > 0) Set(go, last, token.Substring(0, eq), token.Substring(eq + 1));
					else
					{
						Type type = FindType(token);
						last = go.GetComponent(type);
						if (last == null || last.GetType() != type) last = go.AddComponent(type);
					}
				}
			}
			Wire(root, aliases);
			return root;
		}

		// Builds the tree and makes it live at once (the host's scene objects).
		public static GameObject Spawn(string name, string text)
		{
			GameObject root = Build(name, text);
			Player.BringLive(root);
			return root;
		}

		static GameObject Child(GameObject root, string path)
		{
			GameObject go = root;
			foreach (string part in path.Split('/'))
			{
				Transform t = go.transform.Find(part);
				if (t == null)
				{
					GameObject child = new GameObject(part, false);
					child.transform.m_Parent = go.transform;
					go.transform.m_Children.Add(child.transform);
					t = child.transform;
				}
				go = t.gameObject;
			}
			return go;
		}

		static void Set(GameObject go, Component target, string key, string value)
		{
			MemberInfo m = null;
			if (target != null)
				m = (MemberInfo)target.GetType().GetField(key) ?? target.GetType().GetProperty(key);
			if (m == null)
			{
				switch (key)
				{
					case "tag": go.tag = value; return;
					case "active": go.m_Active = bool.Parse(value); return;
					case "pos": go.transform.localPosition = (Vector3)Parse(typeof(Vector3), value); return;
					case "scale": go.transform.localScale = (Vector3)Parse(typeof(Vector3), value); return;
				}
				throw new ArgumentException("No member " + key + " on " + go.name);
			}
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, Parse(((FieldInfo)m).FieldType, value));
			else ((PropertyInfo)m).SetValue(target, Parse(((PropertyInfo)m).PropertyType, value));
		}

		static object Parse(Type type, string value)
		{
			if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(value, type);
			if (type == typeof(string)) return value.Replace('_', ' ');
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(Vector2) || type == typeof(Vector3))
			{
				string[] p = value.Split(',');
				Vector3 v = new Vector3(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), p.Length > 2 ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : 0);
				return type == typeof(Vector2) ? (object)(Vector2)v : v;
			}
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static void Wire(GameObject root, Dictionary<string, GameObject> aliases)
		{
			foreach (Component c in root.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(View).Assembly) continue;
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					Type ft = f.FieldType;
					if (!typeof(Object).IsAssignableFrom(ft) || f.GetValue(c) != null) continue;
					GameObject target;
					if (!aliases.TryGetValue(f.Name, out target))
						target = Descendant(root, f.Name) ?? Child(root, f.Name);
					if (ft == typeof(GameObject)) f.SetValue(c, target);
					else if (typeof(Component).IsAssignableFrom(ft))
					{
						Component comp = target.GetComponent(ft);
						if (comp == null && !ft.IsAbstract) comp = target.AddComponent(ft);
						f.SetValue(c, comp);
					}
				}
			}
		}

		static GameObject Descendant(GameObject go, string name)
		{
			foreach (Transform t in go.transform.m_Children)
			{
				if (t.gameObject.name == name) return t.gameObject;
				GameObject found = Descendant(t.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}
}
