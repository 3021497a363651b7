/*
 * Passes a crash on this collider object on to its moving object.
 */
using UnityEngine;

public class TrackMovingObjectCollider : MonoBehaviour
{
	public TrackMovingObject parent;
	
	public void Crash()
	{
		parent.OnCrash();
	}
}
