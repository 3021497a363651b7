using UnityEngine;

/// <summary>
/// An object a finger can touch (it needs a collider). TouchManager calls OnTouchDown when a finger
/// goes down on it, OnTouchDrag each frame the finger stays down, and OnTouchUp when it lifts,
/// wherever the finger is then. One finger at a time; it reads the finger from Input.mousePosition.
/// MultiTouchable takes every finger.
/// </summary>
public class Touchable : MonoBehaviour
{
	public virtual void OnTouchDown()
	{
	}

	public virtual void OnTouchDrag()
	{
	}

	public virtual void OnTouchUp()
	{
	}
}
