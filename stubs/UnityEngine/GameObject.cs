// Part of the stand-in for the Unity 4 engine: GameObject and Component (components, activity, lookups, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>
	/// This stub has no tag, CompareTag or FindWithTag, which Unity's GameObject provides.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		// dormant: a root not in the scene (a Resources prefab, or an asset or copy being built)
		internal bool activeFlag = true, dormant, dying, keepOnLoad;
		/// <summary>
		/// A plain field here, so any number is accepted; Unity logs an error for a layer outside 0
		/// to 31.
		/// </summary>
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool dormant)
		{
			this.name = name;
			this.dormant = dormant;
			transform = (Transform)AddRaw(typeof(Transform));
			if (!dormant)
				Engine.objects.Add(this);
		}

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return activeFlag && !dying && (transform.parentTf != null ? transform.parentTf.gameObject.activeInHierarchy : !dormant); }
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			activeFlag = value;
			Propagate();
		}

		// Lifecycle of every component below here after a change of activity (pre-order, as Unity).
		internal void Propagate()
		{
			foreach (Component c in components.ToArray())
				c.Refresh();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Propagate();
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			c.Refresh();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type, false);
			return found.Length > 0 ? found[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in transform.children)
				child.gameObject.Collect(type, includeInactive, found);
		}

		/// <summary>
		/// The walk ignores activity, so it also finds components on inactive objects; Unity's
		/// version returns only components on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parentTf)
				if (t.gameObject.GetComponent<T>() is T c)
					return c;
			return null;
		}

		// Calls the method on every MonoBehaviour here, private ones too, enabled or not.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.m_Destroyed)
					received |= Engine.Call(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// Active objects only, by name or by path ("A/B", "/A/B" from a root).
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1])
					continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i > 0 && t.parentTf != null && t.parentTf.name == path[i - 1])
				{
					t = t.parentTf;
					i--;
				}
				if (i == 0 && (!name.StartsWith("/") || t.parentTf == null))
					return go;
			}
			return null;
		}

		internal override void Kill()
		{
			if (dying)
				return;
			dying = true;
			Propagate();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Kill();
			foreach (Component c in components.ToArray())
				c.Kill();
			transform.Attach(null);
			m_Destroyed = true;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Dying;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }

		// Called whenever this component's or its object's activity may have changed.
		internal virtual void Refresh() { }

		internal override void Kill()
		{
			m_Dying = true;
			Refresh();
			m_GameObject.components.Remove(this);
			m_Destroyed = true;
		}
	}
}
