/*
 * Passes touches to the base button only while menu input is enabled, and plays the button sound
 * on each accepted press.
 */
using UnityEngine;

public class MenuButton : Button
{
	public override void OnTouchUp()
	{
		if(MenuControl.inputEnabled)
		{
			base.OnTouchUp();
		}
	}

	public override void OnTouchDrag()
	{
		if(MenuControl.inputEnabled)
		{
			base.OnTouchDrag();
		}
	}
	
	public override void OnTouchDown()
	{
		if(MenuControl.inputEnabled)
		{
			base.OnTouchDown();
            SFXManager.Instance.PlayButtonSound();
		}
	}
}
