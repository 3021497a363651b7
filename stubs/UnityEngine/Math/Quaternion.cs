// Part of the stand-in for the Unity 4 engine: Quaternion (left-handed, euler order Z, X, Y as Unity).
namespace UnityEngine {
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public Vector3 eulerAngles {
			get {
				// rows of the rotation matrix R = Ry * Rx * Rz
				float m02 = 2f * (x * z + w * y), m12 = 2f * (y * z - w * x), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				float ex = Mathf.Asin(Mathf.Clamp(-m12, -1f, 1f)), ey, ez;
				if (m10 * m10 + m11 * m11 > 1E-07f) {
					ey = Mathf.Atan2(m02, m22);
					ez = Mathf.Atan2(m10, m11);
				} else {
					ey = Mathf.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			// yaw and pitch onto forward, then the roll that brings local up nearest to upwards
			Vector3 f = forward.normalized, u = Vector3.Cross(f, Vector3.Cross(upwards, f));
			Quaternion q = Euler(-Mathf.Asin(Mathf.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg, Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0f);
			return q * Euler(0f, 0f, Mathf.Atan2(-Vector3.Dot(u, q * Vector3.right), Vector3.Dot(u, q * Vector3.up)) * Mathf.Rad2Deg);
		}

		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t) => SlerpUnclamped(from, to, Mathf.Clamp01(t));
		public static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t) {
			float d = Dot(from, to);
			if (d < 0f) {
				d = -d;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			float a = 1f - t, b = t;
			if (d < 0.9995f) {
				float theta = Mathf.Acos(d), sin = Mathf.Sin(theta);
				a = Mathf.Sin(a * theta) / sin;
				b = Mathf.Sin(b * theta) / sin;
			}
			return Normalize(new Quaternion(from.x * a + to.x * b, from.y * a + to.y * b, from.z * a + to.z * b, from.w * a + to.w * b));
		}

		static float Degrees(float radians) { float d = Mathf.Repeat(radians * Mathf.Rad2Deg, 360f); return d < 360f ? d : 0f; }
		static Quaternion Normalize(Quaternion q) {
			float m = Mathf.Sqrt(Dot(q, q));
			return m < Mathf.Epsilon ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion operator *(Quaternion l, Quaternion r) => new Quaternion(
			l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
			l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
			l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
			l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}
}
