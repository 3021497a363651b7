// Part of the stand-in for the Unity 4 engine: Plane.
namespace UnityEngine {
	public struct Plane {
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }

		public float GetDistanceToPoint(Vector3 inPt) => Vector3.Dot(normal, inPt) + distance;
		public bool GetSide(Vector3 inPt) => GetDistanceToPoint(inPt) > 0f;

		public bool Raycast(Ray ray, out float enter) {
			float along = Vector3.Dot(ray.direction, normal);
			if (Mathf.Approximately(along, 0f)) {
				enter = 0f;
				return false;
			}
			enter = -GetDistanceToPoint(ray.origin) / along;
			return enter > 0f;
		}
	}
}
