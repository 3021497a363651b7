/*
 * Roller version of the coloured button: the underlay sprite follows the current colour, gray
 * replaces it while disabled, and the underlay flips 180 degrees while pressed.
 */
using UnityEngine;

public class ColoredMenuRollerButton : MenuRollerButton
{
    public SpriteRenderer underlay;

    public MenuButtonColor currentColor;
	
    public void SetDisplay(MenuButtonColor color)
    {
        currentColor = color;
        RefreshColor();
    }
	
    void RefreshColor()
    {
        underlay.sprite = SpriteManager.Instance.GetLongButton(currentColor);
    }
	
    /// <summary>
    /// Turning colour back on reapplies currentColor, which the gray state leaves untouched.
    /// </summary>
    public void ToggleColor(bool enable)
    {
        if(enable)
            RefreshColor();
        else
            underlay.sprite = SpriteManager.Instance.menuButtonLongGray;
    }

    public override void OnTouchDown()
    {
        base.OnTouchDown();
        underlay.transform.SetLocalEulerZ(180);
    }
	
    public override void OnTouchUp()
    {
        base.OnTouchUp();
        underlay.transform.SetLocalEulerZ(0);
    }
}
