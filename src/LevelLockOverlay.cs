/*
 * Lock overlay showing the level needed to unlock, spawned either from its own prefabPath constant
 * or from a caller-supplied prefab path.
 */
using UnityEngine;

public class LevelLockOverlay : LockOverlay
{
	private const string prefabPath = "prefabPath";
	public TextMesh levelDisplay;
	public static LevelLockOverlay Create(Transform parent, Vector3 position = default(Vector3))
	{
		return CreationHelper.SpawnLocal<LevelLockOverlay>(prefabPath, parent, position);
	}
	public static LevelLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
	{
		return CreationHelper.SpawnLocal<LevelLockOverlay>(specificPrefabPath, parent, position);
	}
	public void SetLevel(int level)
	{
		// level is zero-based, so SetLevel(0) displays "1".
		levelDisplay.text = (level + 1).ToString();
	}
}
