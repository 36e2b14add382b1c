// Stand-in for Unity's engine (UnityEngine): the frame loop, messages by reflection, coroutines, invokes, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly 1/60 s of unscaled time, so deltaTime, time and
		/// realtimeSinceStartup follow this simulated clock, unlike Unity, which measures the real
		/// time between frames.
		/// </summary>
		internal const float Frame = 1f / 60f;
		static float scale = 1f;

		internal const float fixedDeltaTime = 0.02f;
		internal static float unscaledTime;
		internal static int frameCount;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }

		public static float timeScale
		{
			get { return scale; }
			set
			{
				if (value < 0f) throw new ArgumentException("Time.timeScale must be >= 0");
				scale = value;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;      // set when started by name
		internal bool done;
		// what it waits for
		internal int yieldFrame;
		internal float untilTime = -1f;
		internal bool endOfFrame;
		internal Coroutine child;
		internal AsyncOperation operation;
		internal List<Coroutine> waiters;

		internal void Stop()
		{
			if (done) return;
			done = true;
			owner.routines.Remove(this);
			Runtime.routines.Remove(this);
		}

		internal bool Ready(bool atEndOfFrame)
		{
			if (done) return false;
			if (endOfFrame) return atEndOfFrame;
			if (atEndOfFrame) return false;
			if ((object)child != null) return false; // resumed by the child when it ends
			if (operation != null) return operation.isDone;
			if (Time.frameCount <= yieldFrame) return false;
			return untilTime < 0f || Time.time >= untilTime;
		}

		// Runs the routine to its next yield and records what it waits for.
		internal void Step()
		{
			if (done) return;
			untilTime = -1f; endOfFrame = false; child = null; operation = null;
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Runtime.LogException(e);
				more = false;
			}
			if (done) return; // stopped from inside
			if (!more)
			{
				Finish();
				return;
			}
			yieldFrame = Time.frameCount;
			object y = routine.Current;
			if (y is WaitForSeconds) untilTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame) endOfFrame = true;
			else if (y is AsyncOperation) operation = (AsyncOperation)y;
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine c = y as Coroutine;
				if (c == null) c = Runtime.StartRoutine(owner, (IEnumerator)y, null);
				if (c != null && !c.done)
				{
					child = c;
					if (c.waiters == null) c.waiters = new List<Coroutine>();
					c.waiters.Add(this);
				}
			}
		}

		void Finish()
		{
			Stop();
			if (waiters == null) return;
			foreach (Coroutine w in waiters.ToArray())
				if (!w.done && (object)w.child == this) w.Step();
		}
	}

	// The world and its frame loop.
	internal static class Runtime
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		// ---- one frame of 1/60 s ----

		internal static void Frame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = Time.Frame;
			Time.unscaledTime += Time.Frame;
			Time.deltaTime = Time.Frame * Time.timeScale;
			Time.time += Time.deltaTime;

			MonoBehaviour[] all = Behaviours();
			// Start before the first Update
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.started && Runnable(mb))
				{
					mb.started = true;
					Message(mb, "Start", null, false);
				}
			}
			// No FixedUpdate is ever sent and no physics step runs, unlike Unity, which calls
			// FixedUpdate at fixed intervals before Update.
			foreach (MonoBehaviour mb in all)
				if (mb.started && Runnable(mb)) Message(mb, "Update", null, false);

			foreach (Coroutine c in routines.ToArray())
				if (c.Ready(false)) c.Step();

			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.at) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				invokes.Remove(inv);
				Message(inv.owner, inv.method, null, false);
			}

			foreach (MonoBehaviour mb in all)
				if (mb.started && Runnable(mb)) Message(mb, "LateUpdate", null, false);

			foreach (Coroutine c in routines.ToArray())
				if (c.Ready(true)) c.Step();

			Input.EndFrame();
			FlushDestroys();
			Application.FinishLoad();
		}

		static bool Runnable(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabledFlag && mb.awoken && mb.gameObject.activeCached && mb.gameObject.activeInHierarchy;
		}

		static MonoBehaviour[] Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects)
			{
				if (!go.activeCached) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null) list.Add(mb);
				}
			}
			return list.ToArray();
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : -1f));
		}

		internal static void FlushDestroys()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				KeyValuePair<Object, float> e = destroyQueue[i];
				if (e.Value >= 0f && Time.time < e.Value) continue;
				destroyQueue.RemoveAt(i--);
				if (!e.Key.destroyed) DestroyNow(e.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				// OnDisable while still in place, then OnDestroy, children with their parent.
				if (go.activeCached)
				{
					go.activeFlag = false;
					go.RefreshActive();
				}
				SendDestroy(go);
				Transform p = go.transform.parent;
				if ((object)p != null) go.transform.AttachTo(null);
				MarkDestroyed(go);
				return;
			}
			Component comp = obj as Component;
			if ((object)comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				if (comp.gameObject.activeCached) comp.BecameInactive();
				MonoBehaviour mb = comp as MonoBehaviour;
				if ((object)mb != null && mb.awoken) Message(mb, "OnDestroy", null, false);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				ForgetInvokes(comp);
				return;
			}
			ScriptableObject so = obj as ScriptableObject;
			if ((object)so != null)
			{
				CallPlain(so, "OnDisable");
				CallPlain(so, "OnDestroy");
				scriptables.Remove(so);
			}
			obj.destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy", null, false);
			}
			foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) mb.StopAllCoroutines();
				c.destroyed = true;
				ForgetInvokes(c);
			}
			go.destroyed = true;
			gameObjects.Remove(go);
		}

		static void ForgetInvokes(Component c)
		{
			invokes.RemoveAll(inv => (object)inv.owner == (object)c);
		}

		// Everything destroyed, clock at 0: a fresh world (Host.Boot).
		// Silent: no script runs while the old world goes.
		internal static void Reset()
		{
			silent = true;
			try
			{
				foreach (GameObject go in gameObjects.ToArray()) if (!go.destroyed) MarkDestroyed(go);
				foreach (ScriptableObject so in scriptables.ToArray()) so.destroyed = true;
			}
			finally { silent = false; }
			gameObjects.Clear();
			scriptables.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			Time.frameCount = 0;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
		}

		// ---- search ----

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in gameObjects.ToArray())
					if (!go.destroyed && go.activeInHierarchy) yield return go;
				yield break;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (ScriptableObject so in scriptables.ToArray())
					if (!so.destroyed && type.IsInstanceOfType(so)) yield return so;
				yield break;
			}
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || !type.IsInstanceOfType(c)) continue;
					yield return c;
				}
			}
		}

		// ---- messages ----

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// Methods of that name, most derived first, public or not.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) break; // the most derived declaration hides the base ones
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				if (!hasValue) continue;
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
			}
			if (none != null) return none;
			// a one-parameter method called without a value gets the default
			foreach (MethodInfo m in methods) if (!hasValue) return m;
			return null;
		}

		// Calls the named method on the script; an IEnumerator result runs as a coroutine.
		// An exception is logged and the frame goes on. False when the script has no such method.
		static bool silent;

		internal static bool Message(MonoBehaviour target, string name, object value, bool hasValue)
		{
			if (silent) return false;
			MethodInfo[] methods = Methods(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo m = Pick(methods, value, hasValue);
			if (m == null) return false;
			object result = Invoke(target, m, value);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartRoutine(target, routine, null);
			return true;
		}

		static object Invoke(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args;
			if (ps.Length == 0) args = null;
			else args = new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void CallPlain(object target, string name)
		{
			MethodInfo[] methods = Methods(target.GetType(), name);
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == 0) { Invoke(target, m, null); return; }
		}

		internal static void LogException(Exception e)
		{
			// Unity's form: the exception, then the script's frames (reflection frames left out).
			StringBuilder sb = new StringBuilder(e.GetType().Name + ": " + e.Message);
			foreach (string frame in (e.StackTrace ?? "").Split('\n'))
			{
				string f = frame.TrimEnd('\r');
				if (f.Length == 0 || f.Contains(" System.Reflection.") || f.Contains(" System.RuntimeMethodHandle.") || f.Contains(" InvokeStub_")) continue;
				sb.Append('\n').Append(f);
			}
			Debug.LogError(sb.ToString());
		}

		// ---- coroutines ----

		internal static IEnumerator CallForRoutine(MonoBehaviour target, string methodName, object value, bool hasValue)
		{
			MethodInfo m = Pick(Methods(target.GetType(), methodName), value, hasValue);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!target.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + target.name + "' is inactive!");
				return null;
			}
			return Invoke(target, m, value) as IEnumerator;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			owner.routines.Add(c);
			routines.Add(c);
			c.Step();
			return c;
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + Math.Max(0f, time) });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(inv => (object)inv.owner == (object)owner && inv.method == method);
		}

		// ---- pause ----

		internal static void SendToAll(string name, object value)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, name, value, true);
		}
	}
}
