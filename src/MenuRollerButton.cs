/*
 * Decides at touch down whether menu input is enabled and applies that to the whole touch, so drag
 * and release follow the press.
 */
using UnityEngine;

public class MenuRollerButton : RollerButton
{
	bool isValidInput = false;

	public override void OnTouchDown()
	{
		isValidInput = MenuControl.inputEnabled;
		if(isValidInput)
		{
			base.OnTouchDown();
            SFXManager.Instance.PlayButtonSound();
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
