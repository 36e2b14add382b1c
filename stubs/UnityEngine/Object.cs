// Stand-in for Unity's engine (UnityEngine): Object with Unity's null for destroyed objects, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		/// <summary>
		/// The stub uses the short type name, giving "Cube (GameObject)", unlike Unity, which
		/// prints the full type name with its namespace, such as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Unity's null: a destroyed object compares equal to null.
		static bool Same(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return Same(this, o);
		}

		public override int GetHashCode() { return instanceId; }

		// ---- destruction ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed) return;
			Runtime.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			Runtime.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if ((object)target == null) return;
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go == null) return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- search ----

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Runtime.FindAll(type)) return o;
			return null;
		}

		// ---- cloning ----

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, false, default(Vector3), default(Quaternion));
		}

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if ((object)srcComp != null) srcGo = srcComp.gameObject;
			if ((object)srcGo == null)
			{
				// An asset (ScriptableObject, AudioClip...): a shallow copy.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) Runtime.scriptables.Add((ScriptableObject)copy);
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(srcGo, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component src = pair.Key as Component;
				if ((object)src == null || src is Transform) continue;
				CopyFields(src, pair.Value, map);
				Behaviour b = src as Behaviour;
				if ((object)b != null) ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
			}
			clone.name = srcGo.name + "(Clone)";
			if (place)
			{
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			}
			clone.inScene = true;
			clone.RefreshActive();
			if ((object)srcComp != null) return map[srcComp];
			return clone;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeFlag = src.activeFlag;
			Transform st = src.transform, dt = dst.transform;
			if ((object)parent != null) dt.AttachTo(parent);
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			map[st] = dt;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				map[c] = dst.AddComponent(c.GetType());
			}
			foreach (Transform child in st.children.ToArray())
				CopyTree(child.gameObject, dt, map);
			return dst;
		}

		// Engine base classes whose fields are runtime state, not copied.
		static readonly HashSet<Type> baseTypes = new HashSet<Type> {
			typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject)
		};

		/// <summary>
		/// Every instance field, public or private, is copied except delegates, unlike Unity, which
		/// copies only serialized fields, so a non-serialized field that Unity would reset to its
		/// default carries over to the clone here.
		/// </summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && !baseTypes.Contains(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object m;
				if (map != null && map.TryGetValue(o, out m)) return m;
				return o;
			}
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				if (map != null && !arr.GetType().GetElementType().IsValueType && arr.Rank == 1)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type vt = value.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object item in src) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference value, such as an instance of a plain serializable class, stays
			// shared between the original and the clone, unlike Unity, which gives the clone its
			// own copy through serialization.
			return value;
		}
	}
}
