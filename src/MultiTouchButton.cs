using UnityEngine;

/// <summary>
/// Race button that any finger may press alongside the others: pressed while held, as a BoolButton,
/// and sends methodToCall to control's object as soon as it goes down.
/// </summary>
public class MultiTouchButton : BoolButton
{
	public MonoBehaviour control;
	public string methodToCall;

	public override void OnTouchDown(Vector2 position)
	{
		base.OnTouchDown(position);
		control.SendMessage(methodToCall);
	}
}
