/*
 * Result of one racer's race. racerID stays -1 until it is set, which is what IsSet checks.
 */
using UnityEngine;

public class RaceResult
{
	public int racerID = -1;

	public float time;

	public int otherGoalCount;

	public bool cancelled;

	public bool destroyed;

	public bool IsSet()
	{
		return racerID != -1;
	}
}
