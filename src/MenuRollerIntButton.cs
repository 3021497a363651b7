/*
 * Same press-time input check as MenuRollerButton, applied to the integer roller, without a sound.
 */
using UnityEngine;

public class MenuRollerIntButton : RollerIntButton
{
	bool isValidInput = false;
	
	public override void OnTouchDown()
	{
		isValidInput = MenuControl.inputEnabled;
		if(isValidInput)
		{
			base.OnTouchDown();
		}
	}
	
	public override void OnTouchDrag()
	{
		if(isValidInput)
		{
			base.OnTouchDrag();
		}
	}
	
	public override void OnTouchUp()
	{
		if(isValidInput)
		{
			base.OnTouchUp();
		}
	}
}
