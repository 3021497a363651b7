/*
 * Serializable record of a point number and a forward flag.
 */
using UnityEngine;

[System.Serializable]
public class MovingObjectData
{
	public int point;
	public bool forward;
}
