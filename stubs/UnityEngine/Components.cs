// Stand-in for Unity's engine (UnityEngine): Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;

		internal void Bind(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }

		// Unity 4 shortcuts
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }

		// What the host's screen listing shows for this component (sprite name, text, clip); null for nothing.
		internal virtual string Describe() { return null; }

		// The owner became active / inactive in the hierarchy.
		internal virtual void BecameActive() { }
		internal virtual void BecameInactive() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableSent, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		internal override void BecameActive()
		{
			if (!awoken)
			{
				awoken = true;
				Runtime.Message(this, "Awake", null, false);
			}
			if (enabledFlag && !enableSent && !destroyed && gameObject.activeInHierarchy)
			{
				enableSent = true;
				Runtime.Message(this, "OnEnable", null, false);
			}
		}

		internal override void BecameInactive()
		{
			if (enableSent)
			{
				enableSent = false;
				Runtime.Message(this, "OnDisable", null, false);
			}
			StopAllCoroutines();
		}

		internal override void EnabledChanged()
		{
			if (!awoken || destroyed) return;
			if (enabledFlag && !enableSent && gameObject.activeInHierarchy && gameObject.activeCached)
			{
				enableSent = true;
				Runtime.Message(this, "OnEnable", null, false);
			}
			else if (!enabledFlag && enableSent)
			{
				enableSent = false;
				Runtime.Message(this, "OnDisable", null, false);
			}
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Runtime.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			IEnumerator routine = Runtime.CallForRoutine(this, methodName, value, hasValue);
			if (routine == null) return null;
			return Runtime.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in routines.ToArray())
				if (c.methodName == methodName) c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines.ToArray()) c.Stop();
		}

		// ---- invokes (scaled time) ----

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Runtime.scriptables.Add(so);
			Runtime.CallPlain(so, "Awake");
			Runtime.CallPlain(so, "OnEnable");
			return so;
		}
	}
}
