// Part of the stand-in for the Unity 4 engine: plain physics (box bounds colliders, raycasts, rigidbodies moving by velocity, trigger and collision messages on overlap).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object { }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The collider as a box in its object's local space.
		internal virtual Bounds Local() { return new Bounds(Vector3.zero, Vector3.one); }

		// World axis-aligned box around the local box.
		public Bounds bounds { get { return Physics.WorldBox(transform, Local()); } }

		// Hits where the ray enters the box, with the normal of the face it enters through.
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

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	// What one side of a collision learns about the other.
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void Sleep() { velocity = Vector3.zero; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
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

		// The nearest hit (triggers too); rays starting inside a collider don't hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			RaycastHit hit;
			foreach (Collider c in Colliders(layerMask))
				if (c.Raycast(ray, out hit, distance) && hit.distance < hitInfo.distance)
					hitInfo = hit;
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		static (Collider, Collider) Pair(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

		// One fixed step: rigidbodies move by their velocity, then pairs whose bounds newly overlap
		// (one side with a rigidbody) get Enter, still overlapping Stay, no longer overlapping Exit.
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
						go.transform.position += rb.velocity * dt;
			List<Collider> all = Colliders(-1);
			List<Bounds> boxes = all.ConvertAll(c => c.bounds);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				Rigidbody rb = all[i].attachedRigidbody;
				if (rb == null)
					continue;
				for (int j = 0; j < all.Count; j++)
				{
					Rigidbody other = all[j].attachedRigidbody;
					if (i != j && other != rb && boxes[i].Intersects(boxes[j]))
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
			Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
			object arg = trigger ? (object)other : new Collision
			{
				collider = other,
				relativeVelocity = (mine == null ? Vector3.zero : mine.velocity) - (theirs == null ? Vector3.zero : theirs.velocity)
			};
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (mine != null && mine.gameObject != self.gameObject)
				mine.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
