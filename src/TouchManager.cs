using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the fingers to the Touchables. Each frame it reads the engine's touches; a finger that
/// goes down is cast through this object's camera (the UI camera) onto the colliders that camera
/// shows, and the Touchable it hits follows that finger until it lifts. One in each scene.
/// </summary>
public class TouchManager : MonoBehaviour
{
	private Camera cam;

	// What each finger went down on, by finger id.
	private Dictionary<int, Touchable> touched = new Dictionary<int, Touchable>();

	void Awake()
	{
		cam = camera;
	}

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
			case TouchPhase.Began:
				Began(touch);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				Held(touch);
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				Ended(touch);
				break;
			}
		}
	}

	void Began(Touch touch)
	{
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(touch.position), out hit, Mathf.Infinity, cam.cullingMask))
			return;
		Touchable target = hit.collider.GetComponent<Touchable>();
		MultiTouchable multi = target as MultiTouchable;
		// A single-finger Touchable held by another finger ignores this one.
		if (target == null || (multi == null && touched.ContainsValue(target)))
			return;

		touched[touch.fingerId] = target;
		if (multi != null)
			multi.OnTouchDown(touch.position);
		else
			target.OnTouchDown();
	}

	void Held(Touch touch)
	{
		Touchable target = Following(touch);
		if (target == null)
			return;
		MultiTouchable multi = target as MultiTouchable;
		if (multi != null)
			multi.OnTouchDrag(touch.position);
		else
			target.OnTouchDrag();
	}

	void Ended(Touch touch)
	{
		Touchable target = Following(touch);
		touched.Remove(touch.fingerId);
		if (target != null)
			target.OnTouchUp();
	}

	/// <summary>
	/// The Touchable the finger went down on; null if none, or if it has been destroyed since.
	/// </summary>
	Touchable Following(Touch touch)
	{
		Touchable target;
		touched.TryGetValue(touch.fingerId, out target);
		return target;
	}
}
