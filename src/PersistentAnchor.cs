using UnityEngine;

/// <summary>
/// Parent of the managers that live through scene loads: one object kept by DontDestroyOnLoad,
/// created on first use.
/// </summary>
public static class PersistentAnchor
{
	static Transform anchor;

	public static Transform Get()
	{
		if (anchor == null)
		{
			GameObject go = new GameObject("PersistentAnchor");
			Object.DontDestroyOnLoad(go);
			anchor = go.transform;
		}
		return anchor;
	}
}
