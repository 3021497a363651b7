/*
 * Lock overlay showing the icon of the trophy required to unlock; the icon comes from the sprite
 * manager and the overlay is spawned from a caller-supplied prefab path.
 */
using UnityEngine;

public class TrophyLockOverlay : LockOverlay
{
	public SpriteRenderer trophyDisplay;
	public static TrophyLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
	{
		return CreationHelper.SpawnLocal<TrophyLockOverlay>(specificPrefabPath, parent, position);
	}
	public void SetTrophy(GoalTrophy trophy)
	{
		trophyDisplay.sprite = SpriteManager.Instance.GetTrophyIcon(trophy);
	}
}
