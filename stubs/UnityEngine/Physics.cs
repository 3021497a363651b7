// Part of the stand-in for the Unity 4 engine: plain physics (box bounds colliders, raycasts, rigidbodies moving by velocity, trigger and collision messages on overlap).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class PhysicMaterial : Object { }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material, sharedMaterial;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The collider as a box in its object's local space.
		internal virtual Bounds Local() { return new Bounds(Vector3.zero, Vector3.one); }

		// World axis-aligned box around the local box.
		public Bounds bounds { get { return Physics.WorldBox(transform, Local()); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			float d;
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			if (!b.IntersectRay(ray, out d) || d < 0f || d > distance)
				return false;
			Vector3 p = ray.GetPoint(d), rel = p - b.center, n = Vector3.zero;
			int axis = 0;
			for (int i = 1; i < 3; i++)
				if (Mathf.Abs(rel[i]) * b.extents[axis] > Mathf.Abs(rel[axis]) * b.extents[i])
					axis = i;
			n[axis] = Mathf.Sign(rel[axis]);
			hitInfo = new RaycastHit { point = p, normal = n, distance = d, collider = this };
			return true;
		}

	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds Local() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds Local() { return new Bounds(center, Vector3.one * radius * 2f); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Bounds Local()
		{
			Vector3 size = Vector3.one * radius * 2f;
			size[direction] = Mathf.Max(height, radius * 2f);
			return new Bounds(center, size);
		}
	}

	// A unit box, as the renderer's mesh has no vertices here.
	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	// What one side of a collision learns about the other.
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }

		// One fixed step: drag, constraints, then motion by the velocities.
		internal void Step(float dt)
		{
			if (isKinematic)
				return;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity = Vector3.ClampMagnitude(angularVelocity * Mathf.Clamp01(1f - angularDrag * dt), maxAngularVelocity);
			for (int i = 0; i < 3; i++)
			{
				if (((int)constraints & 2 << i) != 0)
					velocity[i] = 0f;
				if (((int)constraints & 16 << i) != 0)
					angularVelocity[i] = 0f;
			}
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		// Overlapping pairs from the last fixed step.
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static Bounds WorldBox(Transform t, Bounds local)
		{
			var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i >> 1 & 2) - 1))));
			return b;
		}

		static List<Collider> Colliders(int layerMask)
		{
			var found = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					found.AddRange(Array.FindAll(go.GetComponents<Collider>(), c => c.enabled));
			return found;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			RaycastHit hit;
			foreach (Collider c in Colliders(layerMask))
				if (c.Raycast(ray, out hit, distance))
					hits.Add(hit);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}

		// The nearest hit; rays starting inside a collider don't hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		static (Collider, Collider) Pair(Collider a, Collider b)
		{
			return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
		}

		// One fixed step: rigidbodies move, then pairs whose bounds newly overlap (one side with a
		// rigidbody) get Enter, still overlapping Stay, no longer overlapping Exit.
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
						rb.Step(dt);
			List<Collider> all = Colliders(AllLayers);
			var boxes = all.ConvertAll(c => c.bounds);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				Rigidbody rb = all[i].attachedRigidbody;
				if (rb == null)
					continue;
				for (int j = 0; j < all.Count; j++)
				{
					Rigidbody other = all[j].attachedRigidbody;
					if (i == j || other == rb || !boxes[i].Intersects(boxes[j]))
						continue;
					// Kinematic or static bodies only touch through triggers.
					if (!all[i].isTrigger && !all[j].isTrigger && rb.isKinematic && (other == null || other.isKinematic))
						continue;
					now.Add(Pair(all[i], all[j]));
				}
			}
			foreach (var pair in now)
				Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in contacts)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
					Send(pair, "Exit");
			contacts = now;
		}

		static void Send((Collider, Collider) pair, string phase)
		{
			Deliver(pair.Item1, pair.Item2, phase);
			Deliver(pair.Item2, pair.Item1, phase);
		}

		// To the collider's object and to its rigidbody's object, as Unity.
		static void Deliver(Collider self, Collider other, string phase)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			object arg = other;
			if (!trigger)
			{
				Rigidbody a = self.attachedRigidbody, b = other.attachedRigidbody;
				Bounds mine = self.bounds, theirs = other.bounds;
				var overlap = new Bounds();
				overlap.SetMinMax(Vector3.Max(mine.min, theirs.min), Vector3.Min(mine.max, theirs.max));
				arg = new Collision
				{
					collider = other,
					relativeVelocity = (a == null ? Vector3.zero : a.velocity) - (b == null ? Vector3.zero : b.velocity),
					contacts = new[] { new ContactPoint { point = overlap.center, normal = (mine.center - theirs.center).normalized, thisCollider = self, otherCollider = other } }
				};
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
