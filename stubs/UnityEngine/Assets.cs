// Part of the stand-in for the Unity 4 engine: Resources and the JSON scene/prefab loader (assets/Scenes/<name>.json, assets/Resources/<path>.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only the untyped Load(path) exists in this stub; Unity's Resources also has Load(path,
	/// type), LoadAll and UnloadAsset.
	/// </summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A prefab is a GameObject kept out of the scene; a JSON object with a "type" instead of
		// components is an art asset placeholder of that type. Null if there is no such file.
		public static Object Load(string path)
		{
			Object found;
			if (loaded.TryGetValue(path, out found))
				return found;
			string file = Path.Combine(EngineHost.AssetsDir, "Resources", path + ".json");
			if (!File.Exists(file))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				JsonElement root = doc.RootElement;
				var asset = new Assets(path);
				JsonElement type;
				if (root.TryGetProperty("type", out type))
					found = asset.Art(root, Assets.FindType(type.GetString()));
				else
					found = asset.Build(new[] { root })[0];
			}
			return loaded[path] = found;
		}
	}

	// One asset being read: its objects are built dormant, then their fields set, so that paths
	// inside the asset resolve whatever their order.
	internal class Assets
	{
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

		string asset;
		List<GameObject> roots = new List<GameObject>();
		List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();

		internal Assets(string asset) { this.asset = asset; }

		internal static List<GameObject> LoadScene(string name)
		{
			string file = Path.Combine(EngineHost.AssetsDir, "Scenes", name + ".json");
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				var objects = new List<JsonElement>();
				foreach (JsonElement o in doc.RootElement.GetProperty("objects").EnumerateArray())
					objects.Add(o);
				return new Assets("Scenes/" + name).Build(objects);
			}
		}

		internal List<GameObject> Build(IEnumerable<JsonElement> objects)
		{
			foreach (JsonElement o in objects)
				roots.Add(Make(o, null));
			foreach (var p in pending)
				Set(p.Key, p.Value);
			return roots;
		}

		GameObject Make(JsonElement o, Transform parent)
		{
			var go = new GameObject(o.GetProperty("name").GetString(), true);
			Transform tf = go.transform;
			tf.Attach(parent);
			JsonElement e;
			if (o.TryGetProperty("active", out e))
				go.activeFlag = e.GetBoolean();
			if (o.TryGetProperty("layer", out e))
				go.layer = e.GetInt32();
			if (o.TryGetProperty("position", out e))
				tf.localPosition = (Vector3)Value(e, typeof(Vector3));
			if (o.TryGetProperty("rotation", out e))
				tf.localRotation = (Quaternion)Value(e, typeof(Quaternion));
			if (o.TryGetProperty("scale", out e))
				tf.localScale = (Vector3)Value(e, typeof(Vector3));
			if (o.TryGetProperty("components", out e))
				foreach (JsonElement c in e.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("type").GetString());
					Component component = type == typeof(Transform) ? tf : go.AddRaw(type);
					JsonElement fields;
					if (c.TryGetProperty("fields", out fields))
						pending.Add(new KeyValuePair<object, JsonElement>(component, fields));
				}
			if (o.TryGetProperty("children", out e))
				foreach (JsonElement child in e.EnumerateArray())
					Make(child, tf);
			return go;
		}

		// Types by short or full name among loaded assemblies, then the assemblies beside the app.
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			found = Search(name);
			if (found == null)
			{
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { Assembly.LoadFrom(dll); } catch (Exception) { }
				found = Search(name);
			}
			if (found == null)
				throw new Exception("No engine object type named " + name);
			return types[name] = found;
		}

		static Type Search(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in all)
					if ((t.Name == name || t.FullName == name) && typeof(Object).IsAssignableFrom(t))
						return t;
			}
			return null;
		}

		// Fields (public or [SerializeField]) and settable properties by name.
		void Set(object target, JsonElement fields, string skip = null)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				if (p.Name == skip)
					continue;
				FieldInfo f = null;
				foreach (FieldInfo candidate in Object.SerializedFields(type))
					if (candidate.Name == p.Name)
					{
						f = candidate;
						break;
					}
				if (f != null)
				{
					f.SetValue(target, Value(p.Value, f.FieldType));
					continue;
				}
				PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (prop == null || !prop.CanWrite)
					throw new Exception(asset + ": " + type.Name + " has no field " + p.Name);
				prop.SetValue(target, Value(p.Value, prop.PropertyType));
			}
		}

		object Value(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return null;
			if (t == typeof(string))
				return e.GetString();
			if (t == typeof(bool))
				return e.GetBoolean();
			if (t.IsEnum)
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive)
				return Convert.ChangeType(e.GetDouble(), t);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion) || t == typeof(Rect))
			{
				var n = new float[4];
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray())
					n[i++] = x.GetSingle();
				if (t == typeof(Vector2))
					return new Vector2(n[0], n[1]);
				if (t == typeof(Vector3))
					return new Vector3(n[0], n[1], n[2]);
				if (t == typeof(Quaternion))
					return Quaternion.Euler(n[0], n[1], n[2]);
				if (t == typeof(Rect))
					return new Rect(n[0], n[1], n[2], n[3]);
				return new Color(n[0], n[1], n[2], i > 3 ? n[3] : 1f);
			}
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonElement x in e.EnumerateArray())
					list.Add(Value(x, element));
				if (!t.IsArray)
					return list;
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (typeof(Object).IsAssignableFrom(t) || t.IsInterface)
				return Reference(e, t);
			object result = Object.NewSerialized(t);
			Set(result, e);
			return result;
		}

		// "res:<path>" is a Resources asset; for a GameObject, Component or interface, a path inside
		// this asset from its root object's name; any other engine type gets a placeholder.
		Object Reference(JsonElement e, Type t)
		{
			string text = e.ValueKind == JsonValueKind.String ? e.GetString() : null;
			GameObject go = null;
			if (text != null && text.StartsWith("res:"))
			{
				Object res = Resources.Load(text.Substring(4));
				go = res as GameObject;
				if (go == null)
					return res;
			}
			else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsInterface)
			{
				int slash = text.IndexOf('/');
				GameObject root = roots.Find(r => r.name == (slash < 0 ? text : text.Substring(0, slash)));
				Transform found = root == null || slash < 0 ? root?.transform : root.transform.Find(text.Substring(slash + 1));
				go = found == null ? null : found.gameObject;
			}
			else
				return Art(e, t);
			if (go == null)
				throw new Exception(asset + ": no object " + text);
			Object result = t == typeof(GameObject) ? (Object)go : go.GetComponent(t);
			if (result == null)
				throw new Exception(asset + ": no " + t.Name + " on " + text);
			return result;
		}

		// The blank asset of that type and name, shared by every reference to it; an object form
		// also sets the asset's own fields.
		internal Object Art(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.String)
				return Placeholder(t, e.GetString());
			Object art = Placeholder(t, e.GetProperty("name").GetString());
			Set(art, e, "type");
			return art;
		}

		internal static Object Placeholder(Type t, string name)
		{
			Object art;
			if (!placeholders.TryGetValue((t, name), out art))
			{
				art = (Object)Activator.CreateInstance(t, true);
				art.name = name;
				placeholders[(t, name)] = art;
			}
			return art;
		}
	}
}
