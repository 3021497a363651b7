// Part of the stand-in for the Unity 4 engine: the host's side (start, frames, a finger, tilt, keys, app pause/quit, what the screen shows).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string AssetsDir = Path.Combine(AppContext.BaseDirectory, "assets");
		public const float FrameTime = 1f / 30f;
		// Errors and exceptions logged by scripts since the last Reset.
		public static readonly List<string> Errors = new List<string>();

		// Forgets every object (no lifecycle messages) and all engine state; reloads PlayerPrefs.
		public static void Reset()
		{
			Engine.Reset();
			Resources.loaded.Clear();
			Assets.placeholders.Clear();
			Physics.contacts.Clear();
			Time.Reset();
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Application.Reset();
			SystemInfo.supportsAccelerometer = SystemInfo.supportsGyroscope = true;
			SystemInfo.operatingSystem = "Android OS 4.4.2 / API-19";
			RenderSettings.skybox = null;
			Errors.Clear();
			PlayerPrefs.Reload();
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			Step();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Engine.Frame();
		}

		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

		// One finger (id 0); each call runs one frame.
		public static void TouchDown(Vector2 screenPos) { Feed(TouchPhase.Began, screenPos); }
		public static void TouchMove(Vector2 screenPos) { Feed(TouchPhase.Moved, screenPos); }
		public static void TouchUp() { Feed(TouchPhase.Ended, Input.fedPosition); }

		static void Feed(TouchPhase phase, Vector2 screenPos)
		{
			Input.fedPhase = phase;
			Input.fedPosition = screenPos;
			Step();
		}

		public static void Tap(GameObject go)
		{
			TouchDown(ScreenPointOf(go));
			TouchUp();
		}
		public static void Press(GameObject go) { TouchDown(ScreenPointOf(go)); }
		public static void Release() { TouchUp(); }

		// Down at the object, five moves to (dx, dy) pixels away, up.
		public static void Drag(GameObject go, float dx, float dy)
		{
			Vector2 from = ScreenPointOf(go);
			TouchDown(from);
			for (int i = 1; i <= 5; i++)
				TouchMove(from + new Vector2(dx, dy) * (i / 5f));
			TouchUp();
		}

		// Screen point of the object's collider centre (or position) through the top camera showing it.
		public static Vector2 ScreenPointOf(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			Vector3 world = c != null && c.enabled ? c.bounds.center : go.transform.position;
			Camera best = null;
			Vector3 point = Vector3.zero;
			foreach (Camera cam in Camera.allCameras)
			{
				Vector3 p = cam.WorldToScreenPoint(world);
				if ((cam.cullingMask & 1 << go.layer) != 0 && p.z > 0f && cam.pixelRect.Contains(p) && (best == null || cam.depth > best.depth))
				{
					best = cam;
					point = p;
				}
			}
			if (best == null)
				throw new InvalidOperationException(PathOf(go) + " is not on screen");
			return point;
		}

		public static void Tilt(float x)
		{
			Input.acceleration = new Vector3(x, 0f, -1f);
			Input.gyro.gravity = Input.acceleration;
		}

		public static void KeyDown(KeyCode key)
		{
			Input.fedKeys.Add(key);
			Step();
		}

		public static void Pause()
		{
			Broadcast("OnApplicationFocus", false);
			Broadcast("OnApplicationPause", true);
		}

		public static void Resume()
		{
			Broadcast("OnApplicationPause", false);
			Broadcast("OnApplicationFocus", true);
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static void Broadcast(string message, object arg)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
						Engine.Call(b, message, arg);
		}

		// By exact path ("A/B/C"), else by name preferring one with an enabled collider.
		public static GameObject Find(string nameOrPath)
		{
			GameObject byName = null;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (PathOf(go) == nameOrPath)
					return go;
				Collider c = go.GetComponent<Collider>();
				if (go.name == nameOrPath && (byName == null || c != null && c.enabled && !(byName.collider && byName.collider.enabled)))
					byName = go;
			}
			// A name without a touchable collider (a data object) gives way to a visible text.
			return byName != null && byName.collider != null && byName.collider.enabled ? byName : ByText(nameOrPath) ?? byName;
		}

		// The nearest tappable ancestor of a visible text that reads exactly the given words.
		static GameObject ByText(string text)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && go.GetComponent<TextMesh>() != null && go.GetComponent<TextMesh>().text == text)
					for (Transform t = go.transform; t != null; t = t.parent)
						if (t.collider != null && t.collider.enabled)
							return t.gameObject;
			return null;
		}

		public static List<(string path, string text)> VisibleTexts()
		{
			var texts = new List<(string, string)>();
			foreach (GameObject go in Engine.objects)
			{
				TextMesh t = go.GetComponent<TextMesh>();
				Renderer r = go.renderer;
				if (t != null && go.activeInHierarchy && (r == null || r.enabled))
					texts.Add((PathOf(go), t.text));
			}
			return texts;
		}

		public static List<string> VisibleButtons()
		{
			var buttons = new List<string>();
			foreach (GameObject go in Engine.objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (go.activeInHierarchy && c != null && c.enabled
					&& Array.Exists(go.GetComponents<MonoBehaviour>(), b => Engine.Method(b.GetType(), "OnTouchDown") != null || Engine.Method(b.GetType(), "OnTouchUp") != null))
					buttons.Add(PathOf(go));
			}
			return buttons;
		}

		static string PathOf(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
		}
	}
}
