using UnityEngine;

/// <summary>
/// Button on a scrolling list: its drags scroll the roller, and only a touch that stays within a few
/// pixels of where it went down is a tap.
/// </summary>
public class RollerButton : Button
{
	const float deadzonePixels = 5f;

	public Roller roller;

	private Vector2 initialInput;
	private bool hasLeftDeadzone;

	public override void OnTouchDown()
	{
		base.OnTouchDown();
		initialInput = Input.mousePosition;
		hasLeftDeadzone = false;
		roller.Pressed(initialInput);
	}

	public override void OnTouchDrag()
	{
		Vector2 input = Input.mousePosition;
		if (Vector2.Distance(input, initialInput) > deadzonePixels)
		{
			hasLeftDeadzone = true;
		}
		roller.Dragged(input);
	}

	public override void OnTouchUp()
	{
		// A touch that scrolled the list is no tap.
		pressed &= !hasLeftDeadzone;
		base.OnTouchUp();
		roller.Released();
	}
}
