/*
 * Keeps the ramp collider active only when the track runs reversed on path variant 2 or 3, and
 * deactivates it otherwise.
 */
using UnityEngine;

public class Track1RampCollider : MonoBehaviour {

	public TrackController track;

	void Start () {
		int pathVariant = track.GetCurrentPathVariant();
		gameObject.SetActive(track.reverse && (pathVariant == 2 || pathVariant == 3));
	}
}
