// Part of the stand-in for the Unity 4 engine: Time, Application (levels, device facts), Debug, GUI.
using System;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, Normal = 2 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Time
	{
		// The scaled clock and the fixed-step clock, in double so that frame sums stay exact.
		internal static double now, fixedNow;
		internal static bool inFixedStep;
		static float delta, smoothDelta;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }
		public static float smoothDeltaTime { get { return smoothDelta; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			delta = EngineHost.FrameTime * timeScale;
			smoothDelta = frameCount == 0 ? delta : smoothDelta + (delta - smoothDelta) * 0.2f;
			now += delta;
			frameCount++;
		}

		internal static void Reset()
		{
			now = fixedNow = 0;
			delta = smoothDelta = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Application
	{
		public static ThreadPriority backgroundLoadingPriority;
		public static NetworkReachability internetReachability;
		public static RuntimePlatform platform;
		public static int targetFrameRate = -1;

		static Application() { Reset(); }

		// The level is replaced at the end of the current frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Engine.pendingLoad = new AsyncOperation();
		}

		internal static void Reset()
		{
			backgroundLoadingPriority = ThreadPriority.Normal;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			platform = RuntimePlatform.Android;
			targetFrameRate = -1;
		}
	}

	// Errors and exceptions go to standard error and to EngineHost.Errors.
	public static class Debug
	{
		public static void LogError(object message)
		{
			EngineHost.Errors.Add(message + "");
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception exception)
		{
			EngineHost.Errors.Add(exception.ToString());
			Console.Error.WriteLine(exception);
		}
	}

	// OnGUI is never called, so no control is ever clicked.
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}
