using UnityEngine;

/// <summary>
/// Creates objects from the prefabs under Resources, or new objects holding one script.
/// </summary>
public static class CreationHelper
{
	/// <summary>
	/// Creates the prefab at a world position, with the prefab's own rotation, and returns its T.
	/// </summary>
	public static T Spawn<T>(string path, Vector3 position = default(Vector3)) where T : Component
	{
		GameObject prefab = (GameObject)Resources.Load(path);
		GameObject go = (GameObject)Object.Instantiate(prefab, position, prefab.transform.rotation);
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Creates the prefab at the point's position and rotation.
	/// </summary>
	public static T Spawn<T>(string path, Transform point) where T : Component
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(path), point.position, point.rotation);
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Creates the prefab under parent at a local position, keeping the prefab's local rotation and
	/// scale.
	/// </summary>
	public static GameObject SpawnLocal(string path, Transform parent, Vector3 localPosition = default(Vector3))
	{
		GameObject prefab = (GameObject)Resources.Load(path);
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform tf = go.transform;
		tf.parent = parent;
		tf.localPosition = localPosition;
		tf.localRotation = prefab.transform.localRotation;
		tf.localScale = prefab.transform.localScale;
		return go;
	}

	public static T SpawnLocal<T>(string path, Transform parent, Vector3 localPosition = default(Vector3)) where T : Component
	{
		return SpawnLocal(path, parent, localPosition).GetComponent<T>();
	}

	/// <summary>
	/// A new object named after the script, holding only that script, under parent if one is given.
	/// </summary>
	public static T SpawnScriptInstance<T>(Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}
}
