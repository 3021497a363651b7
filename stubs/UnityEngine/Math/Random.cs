// Part of the stand-in for the Unity 4 engine: Random, backed by System.Random.
namespace UnityEngine {
	public static class Random {
		static int seedValue = System.Environment.TickCount;
		static System.Random rng = new System.Random(seedValue);

		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }

		// [0, 1], both ends included
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;

		public static Vector2 insideUnitCircle { get { float t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(r * Mathf.Cos(t), r * Mathf.Sin(t)); } }
		public static Vector3 onUnitSphere { get { float z = Range(-1f, 1f), t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z); return new Vector3(r * Mathf.Cos(t), r * Mathf.Sin(t), z); } }
		public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
	}
}
