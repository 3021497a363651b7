// Part of the stand-in for the Unity 4 engine: Random, backed by System.Random.
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();

		// [0, 1], both ends included
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
	}
}
