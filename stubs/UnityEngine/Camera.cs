// Part of the stand-in for the Unity 4 engine: Camera (projection between screen, viewport and world; nothing is rendered).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// Enabled cameras on active objects.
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

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { return pixelRect.width / pixelRect.height; } }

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

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(origin, ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f)) - origin);
		}

		public bool RenderToCubemap(Cubemap cubemap) { return true; }
	}
}
