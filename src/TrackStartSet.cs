/*
 * Spawns a start-position prefab from TrackLayouts/StartPositions and exposes its start point.
 */
using UnityEngine;

public class TrackStartSet : MonoBehaviour
{
	private const string startSetDirPath = "TrackLayouts/StartPositions/";
	
	public Transform startPoint;
	
	public static TrackStartSet Create(string prefabName)
	{
		return CreationHelper.Spawn<TrackStartSet>( startSetDirPath + prefabName, default(Vector3) );
	}
}
