/*
 * Spawns a prefab from TrackLayouts/MovingObjects that lists moving-object placements, and exposes
 * them through an indexer and Count.
 */
using UnityEngine;

public class TrackMovingObjectSet : MonoBehaviour
{
	private const string prefabDirPath = "TrackLayouts/MovingObjects/";
	
	public TrackMovingObjectPlacement[] movingObjectPlacements;
	
	public static TrackMovingObjectSet Create(string prefabName)
	{
		return CreationHelper.Spawn<TrackMovingObjectSet>( prefabDirPath + prefabName, default(Vector3) );
	}
	
	public TrackMovingObjectPlacement this[int i]
	{
		get { return movingObjectPlacements[i]; }
	}
	
	public int Count
	{
		get { return movingObjectPlacements.Length; }
	}
}
