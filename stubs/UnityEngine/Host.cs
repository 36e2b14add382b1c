// Stand-in for Unity's engine (UnityEngine): the host side, for the example program and the tests: boot, load, advance time, input, messages, screen print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		// A fresh world: every object gone (scene, DontDestroyOnLoad, ScriptableObjects), clock at 0,
		// timeScale 1, input cleared, data folder set when given, PlayerPrefs reloaded, Random seeded.
		public static void Boot(string dataFolder = null, int seed = 0)
		{
			Runtime.Reset();
			Application.Reset();
			Resources.Reset();
			Input.Clear();
			if (dataFolder != null) Settings.DataFolder = dataFolder;
			PlayerPrefs.Reload();
			Random.seed = seed;
		}

		// Replaces the scene now (as a level load does at the end of a frame) and runs one frame.
		public static void Load(string scene)
		{
			Application.LoadNow(scene);
			Runtime.Frame();
		}

		// Runs frames of 1/60 s for that much simulated time.
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60.0);
			for (int i = 0; i < frames; i++) Runtime.Frame();
		}

		// ---- tk2d buttons and scrollbars ----

		public static void Press(string path) { Call(Item(path, "tk2dUIItem"), "Press"); }
		public static void Release(string path) { Call(Item(path, "tk2dUIItem"), "Release"); }

		public static void Tap(string path)
		{
			Press(path);
			Runtime.Frame();
			Release(path);
			Runtime.Frame();
		}

		public static void Scroll(string path, float value)
		{
			Component bar = Item(path, "tk2dUIScrollbar");
			PropertyInfo p = bar.GetType().GetProperty("Value");
			p.SetValue(bar, value, null);
		}

		static Component Item(string path, string typeName)
		{
			GameObject go = Need(path);
			foreach (Component c in go.components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == typeName && !c.destroyed) return c;
			throw new ArgumentException("Host: " + path + " has no " + typeName);
		}

		static void Call(Component c, string method)
		{
			MethodInfo m = c.GetType().GetMethod(method, Type.EmptyTypes);
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { Runtime.LogException(e.InnerException ?? e); }
		}

		// ---- pointer and keys ----

		// Mouse button 0 down at the screen point of `from`, moved to `to` over the time, then up.
		public static void Drag(string fromPath, string toPath, float seconds)
		{
			PointerDown(fromPath);
			PointerMove(toPath, seconds);
			PointerUp();
		}

		// Mouse button 0 down at the screen point of the object at path, for one frame; it stays down.
		public static void PointerDown(string path)
		{
			Input.SetMouse(true, ScreenPoint(path));
			Runtime.Frame();
		}

		// The held pointer moved to the screen point of the object at path over the time.
		public static void PointerMove(string path, float seconds)
		{
			Vector3 a = Input.mousePosition, b = ScreenPoint(path);
			int frames = Math.Max(1, (int)Math.Round(seconds * 60.0));
			for (int i = 1; i <= frames; i++)
			{
				float k = (float)i / frames;
				Input.SetMousePosition(new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, 0f));
				Runtime.Frame();
			}
		}

		// Mouse button 0 up where the pointer is, and a frame.
		public static void PointerUp()
		{
			Input.SetMouse(false, Input.mousePosition);
			Runtime.Frame();
		}

		static Vector3 ScreenPoint(string path)
		{
			Camera cam = Camera.main;
			if ((object)cam == null) throw new InvalidOperationException("Host: no main camera");
			Vector3 p = cam.WorldToScreenPoint(Need(path).transform.position);
			p.z = 0f;
			return p;
		}

		// Down for one frame (released afterwards; the release shows in the next frame).
		public static void Key(KeyCode key)
		{
			Input.SetKey(key, true);
			Runtime.Frame();
			Input.SetKey(key, false);
		}

		// ---- application pause ----

		public static void Pause() { Runtime.SendToAll("OnApplicationPause", true); }
		public static void Resume() { Runtime.SendToAll("OnApplicationPause", false); }

		// ---- collisions and triggers ----

		// Where physics would have taken it: the object is put at x, y (its z kept).
		public static void Place(string path, float x, float y)
		{
			Transform t = Need(path).transform;
			t.position = new Vector3(x, y, t.position.z);
		}

		// As physics would have: A comes to stand on B's collider top (at A's x where A is over it,
		// else at B's x), then OnCollisionEnter2D to both; the lander's contact normal points up
		// (a top contact). With seconds, the contact stays that long: OnCollisionStay2D to both
		// before each frame. False, and nothing done, when there is no contact.
		public static bool Land(string path, string onPath, float seconds = 0f)
		{
			GameObject a = Need(path), b = Need(onPath);
			if (!Touching(a, b)) return false;
			Vector3 pa = a.transform.position;
			Vector2 halfA, halfB, centreA = Extent(a, out halfA), centreB = Extent(b, out halfB);
			float x = Math.Abs(pa.x - centreB.x) <= halfB.x ? pa.x : centreB.x, top = centreB.y + halfB.y;
			a.transform.position = new Vector3(x, top + halfA.y + (pa.y - centreA.y), pa.z);
			Collision2D forA = Collision(b, new Vector2(x, top), new Vector2(0f, 1f));
			Collision2D forB = Collision(a, new Vector2(x, top), new Vector2(0f, -1f));
			Deliver(a, "OnCollisionEnter2D", forA);
			Deliver(b, "OnCollisionEnter2D", forB);
			for (int i = (int)Math.Round(seconds * 60.0); i > 0 && Touching(a, b); i--)
			{
				Deliver(a, "OnCollisionStay2D", forA);
				Deliver(b, "OnCollisionStay2D", forB);
				Runtime.Frame();
			}
			return true;
		}

		// The collider's centre in the world and its half size (a circle: Unity's default radius 0.5).
		static Vector2 Extent(GameObject go, out Vector2 half)
		{
			Transform t = go.transform;
			BoxCollider2D box = go.GetComponent<BoxCollider2D>();
			Vector2 size = (object)box != null ? box.size : new Vector2(1f, 1f);
			Vector3 s = t.lossyScale, c = t.TransformPoint((object)box != null ? new Vector3(box.center.x, box.center.y, 0f) : Vector3.zero);
			half = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
			return new Vector2(c.x, c.y);
		}

		static Collision2D Collision(GameObject other, Vector2 point, Vector2 normal)
		{
			Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
			return new Collision2D
			{
				gameObject = other,
				collider = other.GetComponent<Collider2D>(),
				rigidbody = rb,
				contacts = new[] { new ContactPoint2D(point, normal) }
			};
		}

		// OnTriggerEnter2D to both, each with the other's Collider2D; false when there is no contact.
		public static bool Touch(string path, string otherPath)
		{
			GameObject a = Need(path), b = Need(otherPath);
			if (!Touching(a, b)) return false;
			Deliver(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
			Deliver(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
			return true;
		}

		// As in Unity, no contact without an enabled Collider2D on both, active objects.
		static bool Touching(GameObject a, GameObject b)
		{
			foreach (GameObject go in new[] { a, b })
			{
				Collider2D c = go.GetComponent<Collider2D>();
				if (go.destroyed || !go.activeInHierarchy || (object)c == null || !c.enabled) return false;
			}
			return true;
		}

		static void Deliver(GameObject go, string message, object value)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed && go.activeInHierarchy) Runtime.Message(mb, message, value, true);
			}
		}

		// ---- looking ----

		// By path from a root (the first segment names the root); inactive objects too; null if none.
		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			return Layout.FromRoots(Runtime.gameObjects.FindAll(go => go.inScene && (object)go.transform.parent == null), path);
		}

		static GameObject Need(string path)
		{
			GameObject go = Find(path);
			if ((object)go == null) throw new ArgumentException("Host: no object at " + path);
			return go;
		}

		// One line per active object with something to show:
		// `path: what (sprite, clip, text...) alpha=a at=x,y,z` (alpha of its colour, world position).
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in Runtime.gameObjects.ToArray())
				if (!go.destroyed && go.inScene && (object)go.transform.parent == null) ShowTree(go, go.name, sb);
			return sb.ToString();
		}

		static void ShowTree(GameObject go, string path, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			List<string> parts = new List<string>();
			float? alpha = null;
			foreach (Component c in go.components)
			{
				if (c.destroyed) continue;
				string d = c.Describe();
				if (string.IsNullOrEmpty(d)) continue;
				parts.Add(d);
				if (!alpha.HasValue) alpha = Alpha(c);
			}
			if (parts.Count > 0)
			{
				Vector3 p = go.transform.position;
				sb.Append(path).Append(": ").Append(string.Join(" ", parts));
				if (alpha.HasValue) sb.Append(" alpha=").Append(Num(alpha.Value));
				sb.Append(" at=").Append(Num(p.x)).Append(',').Append(Num(p.y)).Append(',').Append(Num(p.z)).Append('\n');
			}
			foreach (Transform child in go.transform.children.ToArray())
				ShowTree(child.gameObject, path + "/" + child.gameObject.name, sb);
		}

		static float? Alpha(Component c)
		{
			Type t = c.GetType();
			PropertyInfo p = t.GetProperty("color", BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.PropertyType == typeof(Color) && p.GetIndexParameters().Length == 0) return ((Color)p.GetValue(c, null)).a;
			FieldInfo f = t.GetField("color", BindingFlags.Instance | BindingFlags.Public);
			if (f != null && f.FieldType == typeof(Color)) return ((Color)f.GetValue(c)).a;
			return null;
		}

		static string Num(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}
