// Part of the stand-in for the Unity 4 engine: art assets and components that hold values only (nothing is drawn), Animator timing, ParticleSystem state.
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
		public Shader shader;

		internal Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}

		internal override void OnClone() { properties = new Dictionary<string, object>(properties); }

		T Get<T>(string name, T unset) { object v; return properties.TryGetValue(name, out v) ? (T)v : unset; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { properties["_MainTex_Offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { properties["_MainTex_Scale"] = value; } }

		public bool HasProperty(string name) { return properties.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : new Color()); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		// Copies this renderer made for itself through material/materials.
		HashSet<Material> own = new HashSet<Material>();

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}

		// The renderer's own copy of its material (a blank one if it has none), made on first use.
		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				return Own(0);
			}
			set
			{
				sharedMaterial = value;
				own.Add(value);
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < sharedMaterials.Length; i++)
					Own(i);
				return (Material[])sharedMaterials.Clone();
			}
			set
			{
				sharedMaterials = (Material[])value.Clone();
				own.UnionWith(value);
			}
		}

		Material Own(int i)
		{
			Material m = sharedMaterials[i];
			if (m == null || !own.Contains(m))
			{
				m = m == null ? new Material { name = "Default" } : new Material(m);
				m.name += " (Instance)";
				own.Add(sharedMaterials[i] = m);
			}
			return m;
		}

		// World box of a unit mesh under the transform.
		public Bounds bounds { get { return Physics.WorldBox(transform, new Bounds(Vector3.zero, Vector3.one)); } }

		// Enabled, and its centre is in view of an enabled camera that draws its layer.
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				foreach (Camera cam in Camera.allCameras)
				{
					Vector3 v = cam.WorldToViewportPoint(bounds.center);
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
				Rebind();
			}
		}

		public void Rebind()
		{
			playTime = 0f;
			ended = false;
		}

		internal override void Switched(bool on)
		{
			if (on)
				Rebind();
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

	// Nothing is drawn; emitted particles are only counted.
	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }
		public void Emit(int count) { particleCount += count; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}
}
