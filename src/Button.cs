using UnityEngine;

/// <summary>
/// Sends methodToCall to control's object (SendMessage, so the method may be private) when tapped:
/// a finger lifted after it went down on the button.
/// </summary>
public class Button : Touchable
{
	public MonoBehaviour control;
	public string methodToCall;

	protected bool pressed;

	public override void OnTouchDown()
	{
		pressed = true;
	}

	public override void OnTouchUp()
	{
		if (pressed)
		{
			pressed = false;
			control.SendMessage(methodToCall);
		}
	}
}
