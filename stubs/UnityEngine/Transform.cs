// Stand-in for Unity's engine (UnityEngine): Transform hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		Vector3 localPos = new Vector3(0f, 0f, 0f);
		Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 localScl = new Vector3(1f, 1f, 1f);

		// ---- local values ----

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles
		{
			get { return ToEuler(localRot); }
			set { localRot = Quaternion.Euler(value); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = (object)parentT == null ? value : Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return ToEuler(rotation); }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale
		{
			get
			{
				if ((object)parentT == null) return localScl;
				Vector3 p = parentT.lossyScale;
				return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
			Vector3 r = Rotate(localRot, s);
			Vector3 v = new Vector3(r.x + localPos.x, r.y + localPos.y, r.z + localPos.z);
			return (object)parentT == null ? v : parentT.TransformPoint(v);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (object)parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 r = Rotate(Inverse(localRot), new Vector3(v.x - localPos.x, v.y - localPos.y, v.z - localPos.z));
			return new Vector3(Div(r.x, localScl.x), Div(r.y, localScl.y), Div(r.z, localScl.z));
		}

		// Rotates by euler angles in local space, as Unity's Rotate(eulers).
		public void Rotate(Vector3 eulerAngles)
		{
			localRot = localRot * Quaternion.Euler(eulerAngles);
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		// Keeps the world position, rotation and scale.
		void SetParent(Transform newParent)
		{
			if ((object)newParent == (object)parentT) return;
			for (Transform t = newParent; (object)t != null; t = t.parentT)
				if ((object)t == this) return; // would make a cycle
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			AttachTo(newParent);
			position = pos;
			rotation = rot;
			if ((object)newParent == null) localScale = scl;
			else
			{
				Vector3 ps = newParent.lossyScale;
				localScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			gameObject.RefreshActive();
		}

		// Relinks without keeping world values or announcing activity.
		internal void AttachTo(Transform newParent)
		{
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = newParent;
			if ((object)newParent != null) newParent.children.Add(this);
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentT != null) t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException, unlike Unity, which
		/// throws a UnityException saying the transform child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// Path a/b/c of direct children; inactive children are found too.
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.gameObject.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// ---- components below ----

		internal void Walk(List<Component> into, Type type, bool includeInactive)
		{
			if (!includeInactive && !gameObject.activeChain) return;
			foreach (Component c in gameObject.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in children)
				if (!child.destroyed) child.Walk(into, type, includeInactive);
		}

		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Walk(list, typeof(T), includeInactive);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		// ---- quaternion math ----

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		internal static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) return new Quaternion(0f, 0f, 0f, 1f);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			if (q.x == 0f && q.y == 0f && q.z == 0f) return v; // identity (or Unity's zero quaternion)
			float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z;
			float wx = q.w * x, wy = q.w * y, wz = q.w * z;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		// Euler angles in 0..360, as Unity reports them.
		internal static Vector3 ToEuler(Quaternion q)
		{
			double x = q.x, y = q.y, z = q.z, w = q.w;
			double sinX = 2.0 * (w * x - y * z);
			double ex, ey, ez;
			if (sinX >= 0.99999)
			{
				ex = Math.PI / 2; ey = 2.0 * Math.Atan2(y, w); ez = 0;
			}
			else if (sinX <= -0.99999)
			{
				ex = -Math.PI / 2; ey = 2.0 * Math.Atan2(y, w); ez = 0;
			}
			else
			{
				ex = Math.Asin(sinX);
				ey = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
				ez = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
			}
			return new Vector3(Deg(ex), Deg(ey), Deg(ez));
		}

		static float Deg(double rad)
		{
			double d = rad * 180.0 / Math.PI;
			d %= 360.0;
			if (d < 0) d += 360.0;
			if (d >= 359.9999) d = 0; // 360 reads as 0
			// Rounding to four decimals makes a value like 89.99999 read as 90, unlike Unity,
			// whose euler angles come back unrounded.
			return (float)Math.Round(d, 4);
		}
	}
}
