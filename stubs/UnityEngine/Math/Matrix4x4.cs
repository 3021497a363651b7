// Part of the stand-in for the Unity 4 engine: Matrix4x4 (column vectors, as Unity).
namespace UnityEngine {
	public struct Matrix4x4 {
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		public float this[int row, int column] {
			get { return At(ref this, row + column * 4); }
			set { At(ref this, row + column * 4) = value; }
		}

		static ref float At(ref Matrix4x4 m, int i) {
			switch (i) {
			case 0: return ref m.m00; case 1: return ref m.m10; case 2: return ref m.m20; case 3: return ref m.m30;
			case 4: return ref m.m01; case 5: return ref m.m11; case 6: return ref m.m21; case 7: return ref m.m31;
			case 8: return ref m.m02; case 9: return ref m.m12; case 10: return ref m.m22; case 11: return ref m.m32;
			case 12: return ref m.m03; case 13: return ref m.m13; case 14: return ref m.m23; case 15: return ref m.m33;
			default: throw new System.IndexOutOfRangeException();
			}
		}

		public static Matrix4x4 zero => new Matrix4x4();
		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			float x = q.x, y = q.y, z = q.z, w = q.w;
			return new Matrix4x4 {
				m00 = (1f - 2f * (y * y + z * z)) * s.x, m01 = 2f * (x * y - w * z) * s.y, m02 = 2f * (x * z + w * y) * s.z, m03 = pos.x,
				m10 = 2f * (x * y + w * z) * s.x, m11 = (1f - 2f * (x * x + z * z)) * s.y, m12 = 2f * (y * z - w * x) * s.z, m13 = pos.y,
				m20 = 2f * (x * z - w * y) * s.x, m21 = 2f * (y * z + w * x) * s.y, m22 = (1f - 2f * (x * x + y * y)) * s.z, m23 = pos.z,
				m33 = 1f
			};
		}

		public Matrix4x4 inverse {
			get {
				// Gauss-Jordan elimination with partial pivoting; zero when singular
				Matrix4x4 a = this, r = identity;
				for (int c = 0; c < 4; c++) {
					int p = c;
					for (int i = c + 1; i < 4; i++) if (Mathf.Abs(a[i, c]) > Mathf.Abs(a[p, c])) p = i;
					if (a[p, c] == 0f) return zero;
					for (int j = 0; j < 4; j++) {
						float t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t;
						t = r[c, j]; r[c, j] = r[p, j]; r[p, j] = t;
					}
					float d = a[c, c];
					for (int j = 0; j < 4; j++) { a[c, j] /= d; r[c, j] /= d; }
					for (int i = 0; i < 4; i++) {
						if (i == c) continue;
						float f = a[i, c];
						for (int j = 0; j < 4; j++) { a[i, j] -= f * a[c, j]; r[i, j] -= f * r[c, j]; }
					}
				}
				return r;
			}
		}

		public Vector3 MultiplyPoint(Vector3 v) {
			float w = 1f / (m30 * v.x + m31 * v.y + m32 * v.z + m33);
			return MultiplyPoint3x4(v) * w;
		}
		public Vector3 MultiplyPoint3x4(Vector3 v) => MultiplyVector(v) + new Vector3(m03, m13, m23);
		public Vector3 MultiplyVector(Vector3 v) => new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
			return r;
		}
	}
}
