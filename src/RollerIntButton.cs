/*
 * Button inside a roller that passes every touch to the roller for scrolling. It reports its id to
 * the receiver only on a tap, meaning a release within half a second that never moved outside a
 * small deadzone.
 */
using UnityEngine;

public class RollerIntButton : Touchable
{
	public Roller roller;
	public IIntButtonReceiver receiver;
	public int id;
	private float pressedTime;
	private bool hasLeftDeadzone;
	private Vector2 initialInput;
	private float deadzoneLength = 5f;
	private void Awake()
	{
		// The 5-pixel deadzone becomes a fraction of screen height and is then squared, so it can
		// be compared with the squared movement without a square root.
		deadzoneLength /= Screen.height;
		deadzoneLength *= deadzoneLength;
	}
	public override void OnTouchDown()
	{
		roller.Pressed(Input.mousePosition);
		initialInput = Input.mousePosition;
		pressedTime = Time.time;
		hasLeftDeadzone = false;
	}
	public override void OnTouchDrag()
	{
		if (!hasLeftDeadzone)
		{
			Vector2 move = (Vector2)Input.mousePosition - initialInput;
			// Each axis is divided by its own screen dimension, so the movement is measured in
			// screen fractions like the deadzone.
			Vector2 screenMove = new Vector2(move.x / Screen.width, move.y / Screen.height);
			if (Vector2.SqrMagnitude(screenMove) > deadzoneLength)
			{
				hasLeftDeadzone = true;
			}
		}
		roller.Dragged(Input.mousePosition);
	}
	public override void OnTouchUp()
	{
		if (!hasLeftDeadzone && Time.time - pressedTime < 0.5f)
		{
			receiver.ButtonPressed(id);
		}
		roller.Released();
	}
}
