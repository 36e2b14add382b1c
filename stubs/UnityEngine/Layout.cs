// Stand-in for Unity's engine (UnityEngine): loader of the plain layouts (src/Scenes/<name>.txt, src/Resources/<name>.txt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Layout
	{
		static string srcRoot;

		// The folder holding Scenes/ and Resources/: beside the build output, else up from the current directory.
		static string SrcRoot()
		{
			if (srcRoot != null) return srcRoot;
			string s = Path.Combine(AppContext.BaseDirectory, "src");
			if (Directory.Exists(Path.Combine(s, "Scenes"))) return srcRoot = s;
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				s = Path.Combine(d.FullName, "src");
				if (Directory.Exists(Path.Combine(s, "Scenes"))) return srcRoot = s;
			}
			return srcRoot = s;
		}

		internal static string ScenePath(string name)
		{
			string f = Path.Combine(SrcRoot(), "Scenes", name + ".txt");
			return File.Exists(f) ? f : null;
		}

		internal static string ResourcePath(string name)
		{
			string f = Path.Combine(SrcRoot(), "Resources", name.Replace('/', Path.DirectorySeparatorChar) + ".txt");
			return File.Exists(f) ? f : null;
		}

		static Dictionary<string, Type> typesByName;

		internal static Type ComponentType(string name)
		{
			if (typesByName == null)
			{
				typesByName = new Dictionary<string, Type>();
				foreach (Type t in typeof(Layout).Assembly.GetTypes())
				{
					if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
					// UnityEngine's own types win a clash of simple names
					if (!typesByName.ContainsKey(t.Name) || t.Namespace == "UnityEngine") typesByName[t.Name] = t;
				}
			}
			Type found;
			return typesByName.TryGetValue(name, out found) ? found : null;
		}

		class Line
		{
			public GameObject go;
			public List<KeyValuePair<Component, string[]>> sets = new List<KeyValuePair<Component, string[]>>();
			public int number;
		}

		// Builds a layout. For a scene, its roots join the scene and wake (Awake, OnEnable);
		// for a prefab, the first line's object is returned as a template outside the scene.
		internal static GameObject Build(string file, bool scene)
		{
			string where = Path.GetFileName(file);
			List<GameObject> roots = new List<GameObject>();
			List<Line> lines = new List<Line>();
			string[] text = File.ReadAllLines(file);
			for (int n = 0; n < text.Length; n++)
			{
				string raw = text[n].Trim();
				if (raw.Length == 0 || raw.StartsWith("#")) continue;
				string[] words = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				string path = words[0];
				if (!scene && roots.Count > 0 && !path.StartsWith(roots[0].name + "/") && path != roots[0].name)
					path = roots[0].name + "/" + path; // a prefab path given from below the root
				GameObject go = Make(roots, path);
				Line line = new Line { go = go, number = n + 1 };
				Component last = null;
				List<Component> named = new List<Component>(); // components named on this line
				for (int i = 1; i < words.Length; i++)
				{
					string w = words[i];
					int eq = w.IndexOf('=');
					if (eq < 0)
					{
						if (w == "inactive") { go.activeFlag = false; continue; }
						Type t = ComponentType(w);
						if (t == null) { Warn(where, n + 1, "unknown component " + w); continue; }
						// an earlier line's component is reused; a type named twice on one line gets two
						last = null;
						foreach (Component c in go.components)
							if (c.GetType() == t && !named.Contains(c)) { last = c; break; }
						if ((object)last == null) last = go.AddComponent(t);
						named.Add(last);
						continue;
					}
					string key = w.Substring(0, eq), value = w.Substring(eq + 1);
					switch (key)
					{
						case "tag": go.tag = value; break;
						case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); break;
						case "at": go.transform.localPosition = ParseVector3(value); break;
						case "scale": go.transform.localScale = ParseVector3(value); break;
						case "rot": go.transform.localEulerAngles = ParseVector3(value); break;
						default: line.sets.Add(new KeyValuePair<Component, string[]>(last, new[] { key, value })); break;
					}
				}
				lines.Add(line);
			}

			// Fields after every object exists, so references may point forward.
			foreach (Line line in lines)
				foreach (KeyValuePair<Component, string[]> set in line.sets)
				{
					try { Apply(line.go, set.Key, set.Value[0], set.Value[1], roots); }
					catch (Exception e) { Warn(where, line.number, set.Value[0] + "=" + set.Value[1] + ": " + e.Message); }
				}

			if (!scene) return roots.Count > 0 ? roots[0] : null;
			// The whole scene is in place before the first Awake, so the scripts find each other.
			foreach (GameObject root in roots) root.inScene = true;
			foreach (GameObject root in roots) root.RefreshActive();
			return null;
		}

		static void Warn(string file, int line, string message)
		{
			Debug.LogError("Layout " + file + ":" + line + ": " + message);
		}

		static GameObject Make(List<GameObject> roots, string path)
		{
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			GameObject cur = null;
			foreach (string part in parts)
			{
				GameObject next = null;
				if ((object)cur == null)
				{
					foreach (GameObject r in roots) if (r.name == part) { next = r; break; }
					if ((object)next == null) { next = new GameObject(part, false); roots.Add(next); }
				}
				else
				{
					Transform t = cur.transform.Find(part);
					if ((object)t != null) next = t.gameObject;
					else
					{
						next = new GameObject(part, false);
						next.transform.AttachTo(cur.transform);
					}
				}
				cur = next;
			}
			return cur;
		}

		// By path whose first segment names one of the roots; inactive objects too; null if none.
		internal static GameObject FromRoots(IEnumerable<GameObject> roots, string path)
		{
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject r in roots)
			{
				if (r.destroyed || r.name != parts[0]) continue;
				if (parts.Length == 1) return r;
				Transform t = r.transform.Find(parts[1]);
				if ((object)t != null) return t.gameObject;
			}
			return null;
		}

		static GameObject Resolve(List<GameObject> roots, string path)
		{
			GameObject found = FromRoots(roots, path);
			if ((object)found != null) return found;
			if (roots.Count > 0 && !roots[0].inScene)
			{
				// a prefab reference given from below the root
				Transform t = roots[0].transform.Find(path);
				if ((object)t != null) return t.gameObject;
			}
			return null;
		}

		// ---- field=value ----

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy;

		static void Apply(GameObject go, Component preferred, string key, string value, List<GameObject> roots)
		{
			if (key == "click" || key == "down" || key == "up" || key == "scroll")
			{
				ApplyTarget(go, key, value, roots);
				return;
			}
			Component target = null;
			if ((object)preferred != null && HasMember(preferred.GetType(), key)) target = preferred;
			if ((object)target == null)
				foreach (Component c in go.components)
					if (HasMember(c.GetType(), key)) { target = c; break; }
			if ((object)target == null) throw new Exception("no component of " + go.name + " has a member " + key);
			Type t = target.GetType();
			FieldInfo f = t.GetField(key, Members);
			if (f != null) { f.SetValue(target, Convert(f.FieldType, value, roots)); return; }
			PropertyInfo p = t.GetProperty(key, Members);
			p.SetValue(target, Convert(p.PropertyType, value, roots), null);
		}

		static bool HasMember(Type t, string key)
		{
			if (t.GetField(key, Members) != null) return true;
			PropertyInfo p = t.GetProperty(key, Members);
			return p != null && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0;
		}

		static void ApplyTarget(GameObject go, string key, string value, List<GameObject> roots)
		{
			int colon = value.LastIndexOf(':');
			if (colon < 0) throw new Exception("expected path:Method");
			GameObject target = Resolve(roots, value.Substring(0, colon));
			if ((object)target == null) throw new Exception("no object at " + value.Substring(0, colon));
			string method = value.Substring(colon + 1);
			string typeName = key == "scroll" ? "tk2dUIScrollbar" : "tk2dUIItem";
			Component comp = null;
			foreach (Component c in go.components)
				for (Type b = c.GetType(); b != null && (object)comp == null; b = b.BaseType)
					if (b.Name == typeName) comp = c;
			if ((object)comp == null) throw new Exception(go.name + " has no " + typeName);
			string field = key == "click" ? "SendMessageOnClickMethodName" : key == "down" ? "SendMessageOnDownMethodName"
				: key == "up" ? "SendMessageOnUpMethodName" : "SendMessageOnScrollMethodName";
			SetMember(comp, "sendMessageTarget", target);
			SetMember(comp, field, method);
		}

		static void SetMember(object target, string name, object value)
		{
			Type t = target.GetType();
			FieldInfo f = t.GetField(name, Members);
			if (f != null) { f.SetValue(target, value); return; }
			PropertyInfo p = t.GetProperty(name, Members);
			if (p == null) throw new Exception(t.Name + " has no member " + name);
			p.SetValue(target, value, null);
		}

		static object Convert(Type type, string value, List<GameObject> roots)
		{
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				string[] items = SplitItems(et, value);
				Array arr = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(et, items[i], roots), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (string item in SplitItems(et, value)) list.Add(Convert(et, item, roots));
				return list;
			}
			if (type == typeof(string)) return value;
			if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(long)) return long.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(bool)) return bool.Parse(value);
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type == typeof(Vector3)) return ParseVector3(value);
			if (type == typeof(Vector2))
			{
				float[] f = Floats(value);
				return new Vector2(f[0], f.Length > 1 ? f[1] : 0f);
			}
			if (type == typeof(Color))
			{
				float[] f = Floats(value);
				return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Resolve(roots, value);
				if ((object)go == null) go = GameObject.Find(value);
				if ((object)go == null) go = Resources.Load(value) as GameObject; // a prefab
				if ((object)go == null) throw new Exception("no object at " + value);
				if (type == typeof(GameObject)) return go;
				Component c = go.GetComponent(type);
				if ((object)c == null) throw new Exception(value + " has no " + type.Name);
				return c;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = Resources.Load(value, type);
				if ((object)asset == null) throw new Exception("no resource " + value + " (" + type.Name + ")");
				return asset;
			}
			throw new Exception("can't set a " + type.Name + " from text");
		}

		// Items of a list; vectors and colours can't be listed with commas.
		static string[] SplitItems(Type elementType, string value)
		{
			if (value.Length == 0) return new string[0];
			return value.Split(',');
		}

		static float[] Floats(string value)
		{
			string[] parts = value.Split(',');
			float[] f = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++) f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			return f;
		}

		internal static Vector3 ParseVector3(string value)
		{
			float[] f = Floats(value);
			return new Vector3(f[0], f.Length > 1 ? f[1] : 0f, f.Length > 2 ? f[2] : 0f);
		}
	}
}
