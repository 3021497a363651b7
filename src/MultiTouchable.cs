using UnityEngine;

/// <summary>
/// Touchable that several fingers can hold at once, as the race buttons are: each finger gets its
/// own down, drag and up, and down and drag get that finger's screen position.
/// </summary>
public class MultiTouchable : Touchable
{
	public virtual void OnTouchDown(Vector2 position)
	{
	}

	public virtual void OnTouchDrag(Vector2 position)
	{
	}
}
