// Part of the stand-in for the Unity 4 engine: art assets and components that hold values only (nothing is drawn), Animator timing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object { }
	public class Sprite : Object { }
	public class Cubemap : Object { }

	// Shader properties by name; an unset _Color reads white, as the common shaders default.
	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();

		internal Material() { }
		public Material(Material source)
		{
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		internal override void OnClone() { properties = new Dictionary<string, object>(properties); }

		T Get<T>(string name, T unset) { object v; return properties.TryGetValue(name, out v) ? (T)v : unset; }

		public Color color { get { return Get("_Color", Color.white); } set { properties["_Color"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { properties["_MainTex_Offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { properties["_MainTex_Scale"] = value; } }

		public bool HasProperty(string name) { return properties.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public void SetFloat(string name, float value) { properties[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// The copy this renderer made for itself through material.
		Material own;

		// The renderer's own copy of its material (of a blank one if it has none), made on first use.
		public Material material
		{
			get
			{
				if (own == null || !ReferenceEquals(own, sharedMaterial))
				{
					own = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					own.name += " (Instance)";
					sharedMaterial = own;
				}
				return own;
			}
			set { sharedMaterial = own = value; }
		}

		// Enabled, and the centre of its unit-mesh box is in view of an enabled camera that draws its layer.
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				Vector3 centre = Physics.WorldBox(transform, new Bounds(Vector3.zero, Vector3.one)).center;
				foreach (Camera cam in Camera.allCameras)
				{
					Vector3 v = cam.WorldToViewportPoint(centre);
					if ((cam.cullingMask & 1 << gameObject.layer) != 0 && v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f)
						return true;
				}
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	// A controller plays for length seconds, then sends endEvent to the Animator's object.
	public class RuntimeAnimatorController : Object
	{
		public float length;
		public string endEvent;
	}

	// Plays its controller from the start when enabled or given a controller, at speed.
	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController controller;
		public float speed = 1f;
		float playTime;
		bool ended;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				Switched(true);
			}
		}

		internal override void Switched(bool on)
		{
			playTime = 0f;
			ended = false;
		}

		internal void Tick(float deltaTime)
		{
			if (!m_Running || controller == null || ended)
				return;
			playTime += deltaTime * speed;
			if (playTime >= controller.length)
			{
				ended = true;
				if (!string.IsNullOrEmpty(controller.endEvent))
					SendMessage(controller.endEvent);
			}
		}
	}

	// Nothing is drawn, so emitting does nothing.
	public class ParticleSystem : Component
	{
		public void Emit(int count) { }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}
}
