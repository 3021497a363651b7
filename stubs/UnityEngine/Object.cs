// Part of the stand-in for the Unity 4 engine: UnityEngine.Object (identity, destroyed == null, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objectName = "";
		internal bool m_Destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }

		static bool Dead(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		// Removes the object now, with its lifecycle messages; assets are only marked.
		internal virtual void Kill() { m_Destroyed = true; }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj)
				Engine.destroys.Add((obj, Time.now + t));
		}

		public static void DestroyImmediate(Object obj) { if (obj) obj.Kill(); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			return go == null ? CopyAsset(original) : Instantiate(original, go.transform.position, go.transform.rotation);
		}

		// The copy is placed before its Awake runs, as in Unity.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
				return CopyAsset(original);
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone(go, map);
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			Engine.Activate(clone);
			return map[original];
		}

		static Object CopyAsset(Object original)
		{
			// Unlike Unity's Instantiate, which gives the copy its own copy of the serialized
			// data, MemberwiseClone here is shallow: arrays, lists and other reference-typed
			// fields stay shared with the original unless OnClone replaces them.
			Object copy = (Object)original.MemberwiseClone();
			copy.id = ++lastId;
			copy.name = original.name + "(Clone)";
			copy.OnClone();
			return copy;
		}

		internal virtual void OnClone() { }

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents(type));
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		// Copy of a hierarchy, dormant until Engine.Activate; serialized fields are copied as Unity
		// does, references into the copied hierarchy pointing at the copies.
		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, null, map, pairs);
			clone.name = source.name + "(Clone)";
			foreach (var pair in pairs)
				foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
					if (Serializable(f.FieldType))
						f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map, 0));
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.name, true) { layer = source.layer, activeFlag = source.activeFlag };
			Transform tf = go.transform, stf = source.transform;
			map[source] = go;
			map[stf] = tf;
			tf.localPosition = stf.localPosition;
			tf.localRotation = stf.localRotation;
			tf.localScale = stf.localScale;
			tf.Attach(parent);
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component copy = go.AddRaw(c.GetType());
					map[c] = copy;
					pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				}
			foreach (Transform child in stf.children)
				CloneTree(child.gameObject, tf, map, pairs);
			return go;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		/// <summary>
		/// Accepts more than Unity's serializer does: arrays and List&lt;&gt; are checked only by
		/// their element type, so jagged arrays and lists of lists pass, and interface-typed fields
		/// are copied, where Unity serializes neither.
		/// </summary>
		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			// Interfaces too, for references to scripts that the assets set.
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsInterface
				|| t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.") && !typeof(Delegate).IsAssignableFrom(t);
		}

		// As Unity's serializer: the parameterless constructor if there is one, else none.
		internal static object NewSerialized(Type t)
		{
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			Object o = value as Object;
			if (o is not null)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			Type t = value.GetType();
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Copy(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object x in list)
					copy.Add(Copy(x, map, depth));
				return copy;
			}
			// Unity serializes nested plain classes only a few levels deep.
			if (depth > 7)
				return null;
			object result = NewSerialized(t);
			foreach (FieldInfo f in SerializedFields(t))
				if (Serializable(f.FieldType))
					f.SetValue(result, Copy(f.GetValue(value), map, depth + 1));
			return result;
		}
	}
}
