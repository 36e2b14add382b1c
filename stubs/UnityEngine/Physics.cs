// Stand-in for Unity's engine (UnityEngine): rigidbodies and colliders that keep their values and move nothing; Physics.Raycast.
using System;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public bool isKinematic;

		// Impulse: velocity += force / mass; Force: as if pushed for one physics step.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float m = mass > 0f ? mass : 1f;
			float k = mode == ForceMode2D.Impulse ? 1f / m : Time.fixedDeltaTime / m;
			velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		// Kept simple: an impulse away from the centre, fading to nothing at the radius.

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			if (isKinematic) return;
			Vector3 p = transform.position;
			Vector3 d = new Vector3(p.x - explosionPosition.x, p.y - explosionPosition.y + upwardsModifier, p.z - explosionPosition.z);
			float dist = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float fade = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			float m = mass > 0f ? mass : 1f;
			float k = dist > 0f ? explosionForce * fade / (dist * m) : 0f;
			velocity = new Vector3(velocity.x + d.x * k, velocity.y + d.y * k, velocity.z + d.z * k);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 center;
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
		public Vector3 center;
	}

	// A collision as the scripts receive it; the host builds them (Host.Land).
	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Transform transform { get { return (object)gameObject == null ? null : gameObject.transform; } }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public static class Physics
	{
		// The nearest enabled BoxCollider of an active object along the ray (rotation ignored).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			bool hit = false;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (GameObject go in Runtime.gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if ((object)box == null || box.destroyed || !box.enabled) continue;
					Transform t = go.transform;
					Vector3 ctr = t.TransformPoint(box.center);
					Vector3 s = t.lossyScale;
					Vector3 half = new Vector3(Math.Abs(box.size.x * s.x) / 2f, Math.Abs(box.size.y * s.y) / 2f, Math.Abs(box.size.z * s.z) / 2f);
					// With the ray starting inside a box, near stays 0 and the box is hit at
					// distance 0, unlike Unity, whose raycasts do not detect colliders that
					// contain the origin.
					float near = 0f, far = maxDistance;
					if (!Slab(o.x, d.x, ctr.x - half.x, ctr.x + half.x, ref near, ref far)) continue;
					if (!Slab(o.y, d.y, ctr.y - half.y, ctr.y + half.y, ref near, ref far)) continue;
					if (!Slab(o.z, d.z, ctr.z - half.z, ctr.z + half.z, ref near, ref far)) continue;
					if (near >= best) continue;
					best = near;
					hit = true;
					hitInfo = new RaycastHit
					{
						collider = box,
						distance = near,
						point = new Vector3(o.x + d.x * near, o.y + d.y * near, o.z + d.z * near),
						normal = new Vector3(-d.x, -d.y, -d.z)
					};
				}
			}
			return hit;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
			if (t1 > near) near = t1;
			if (t2 < far) far = t2;
			return near <= far;
		}
	}
}
