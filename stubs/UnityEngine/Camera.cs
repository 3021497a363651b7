// Part of the stand-in for the Unity 4 engine: Camera (projection between screen, viewport and world; nothing is rendered), LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] float fixedAspect;

		// Enabled cameras on active objects; main is the first tagged MainCamera.
		public static Camera[] allCameras
		{
			get
			{
				var found = new List<Camera>();
				foreach (GameObject go in Engine.objects)
					if (go.activeInHierarchy)
						found.AddRange(Array.FindAll(go.GetComponents<Camera>(), c => c.enabled));
				return found.ToArray();
			}
		}
		public static Camera main { get { return Array.Find(allCameras, c => c.CompareTag("MainCamera")); } }
		// Only set while a camera renders, which never happens here.
		public static Camera current { get { return null; } }

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return fixedAspect > 0f ? fixedAspect : pixelWidth / pixelHeight; } set { fixedAspect = value; } }

		// Half the view's height at distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * h * aspect, (v.y * 2f - 1f) * h, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1f) / 2f, (local.y / h + 1f) / 2f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			v.z = nearClipPlane;
			Vector3 origin = ViewportToWorldPoint(v);
			v.z += 1f;
			return new Ray(origin, ViewportToWorldPoint(v) - origin);
		}

		public bool RenderToCubemap(Cubemap cubemap, int faceMask = 63) { return true; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
				if (NameToLayer(n) >= 0)
					mask |= 1 << NameToLayer(n);
			return mask;
		}
	}
}
