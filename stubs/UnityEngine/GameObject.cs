// Stand-in for Unity's engine (UnityEngine): GameObject (name, tag, layer, activity, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only RequireReceiver is defined here, while Unity also has DontRequireReceiver, so
	/// SendMessage below always logs an error when no script receives the message.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;     // activeSelf
		internal bool activeCached;          // activeInHierarchy as last announced to the scripts
		internal bool inScene;               // false for prefab templates and objects being built
		internal bool keepOnLoad;            // DontDestroyOnLoad
		Transform trans;

		public GameObject(string name) : this(name, true) { RefreshActive(); }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			trans = new Transform();
			trans.Bind(this);
			components.Add(trans);
			Runtime.gameObjects.Add(this);
		}

		public Transform transform { get { return trans; } }

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		// ---- activity ----

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeFlag) return false;
				Transform p = trans.parent;
				return (object)p == null ? inScene : p.gameObject.activeInHierarchy;
			}
		}

		// activeSelf along the parents, whether or not in a scene (prefab templates count as active).
		internal bool activeChain
		{
			get
			{
				if (!activeFlag) return false;
				Transform p = trans.parent;
				return (object)p == null || p.gameObject.activeChain;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeFlag == value) return;
			activeFlag = value;
			RefreshActive();
		}

		// Announces a change of activeInHierarchy to this object's scripts and to its children:
		// Awake/OnEnable when it becomes active, OnDisable (and coroutines stopped) when it stops.
		internal void RefreshActive()
		{
			if (destroyed) return;
			bool now = activeInHierarchy;
			if (now == activeCached) return;
			activeCached = now;
			foreach (Component c in components.ToArray())
			{
				if (destroyed || activeInHierarchy != now) break;
				if (c.destroyed) continue;
				if (now) c.BecameActive(); else c.BecameInactive();
			}
			foreach (Transform child in trans.children.ToArray())
			{
				if (destroyed) break;
				child.gameObject.RefreshActive();
			}
		}

		// ---- components ----

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return trans.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return trans.GetComponentsInChildren<T>(includeInactive); }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type.Name + " is not a component type");
			if (type == typeof(Transform)) return trans;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Bind(this);
			components.Add(c);
			if (activeCached && activeInHierarchy) c.BecameActive();
			return c;
		}

		// Unity 4 shortcuts
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// ---- messages ----

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null || mb.destroyed) continue;
					if (Runtime.Message(mb, methodName, value, true)) found = true;
				}
			}
			if (!found)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- search ----

		// Active objects only, by name or by a/b/c path.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (GameObject go in Runtime.gameObjects.ToArray())
				{
					if (go.destroyed || go.name != first || !go.activeInHierarchy) continue;
					if (fromRoot && (object)go.transform.parent != null) continue;
					Transform t = rest == null ? go.transform : go.transform.Find(rest);
					if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Runtime.gameObjects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
