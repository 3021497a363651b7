/*
 * Marks a moving-object spawn spot and the direction it drives.
 */
using UnityEngine;

public class TrackMovingObjectPlacement : MonoBehaviour
{
	public bool forward;
}
