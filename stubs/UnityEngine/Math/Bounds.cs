// Part of the stand-in for the Unity 4 engine: Bounds (axis-aligned box).
namespace UnityEngine {
	public struct Bounds {
		Vector3 m_Center, m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center => m_Center;
		public Vector3 extents => m_Extents;
		public Vector3 min => m_Center - m_Extents;
		public Vector3 max => m_Center + m_Extents;

		public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
		public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

		public bool Intersects(Bounds bounds) {
			Vector3 lo = min, hi = max, blo = bounds.min, bhi = bounds.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		// distance is where the ray enters the box (negative when the origin is inside, as Unity)
		public bool IntersectRay(Ray ray, out float distance) {
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1E-12f) {
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			if (tMax < tMin || tMax < 0f) return false;
			distance = tMin;
			return true;
		}
	}
}
