// Part of the stand-in for the Unity 4 engine: Input (one finger, mouse position, keys, accelerometer, gyro) as the host feeds it, Screen, SystemInfo.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape = 27 }

	public class Gyroscope
	{
		public bool enabled;
		public float updateInterval = 1f / 60f;
		public Vector3 gravity;
	}

	public static class Input
	{
		static Touch[] current;
		static bool held;
		static HashSet<KeyCode> keysDown;
		// What the host fed since the last frame: a finger phase at a point, and keys pressed.
		internal static TouchPhase? fedPhase;
		internal static Vector2 fedPosition;
		internal static HashSet<KeyCode> fedKeys;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; internal set; }
		public static Gyroscope gyro { get; private set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		static Input() { Reset(); }

		// A held finger is Stationary on frames without a fed phase; the mouse follows it.
		internal static void Advance()
		{
			keysDown = fedKeys;
			fedKeys = new HashSet<KeyCode>();
			TouchPhase phase = fedPhase ?? (held ? TouchPhase.Stationary : TouchPhase.Canceled);
			fedPhase = null;
			if (phase == TouchPhase.Canceled)
			{
				current = new Touch[0];
				return;
			}
			held = phase != TouchPhase.Ended;
			current = new[] { new Touch { position = fedPosition, phase = phase } };
			mousePosition = fedPosition;
		}

		internal static void Reset()
		{
			current = new Touch[0];
			held = false;
			fedPhase = null;
			fedKeys = new HashSet<KeyCode>();
			keysDown = new HashSet<KeyCode>();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0f, 0f, -1f);
			gyro = new Gyroscope { gravity = acceleration };
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static bool supportsAccelerometer = true, supportsGyroscope = true;
		public static string operatingSystem = "Android OS 4.4.2 / API-19";
	}
}
