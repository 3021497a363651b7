/*
 * A touch button whose isPressed is true while held and falls back to keepPressed on release, so
 * setting keepPressed makes it read as pressed even when untouched.
 */
using UnityEngine;

public class BoolButton : MultiTouchable
{
	public bool isPressed;
	
	public bool keepPressed;
	
	void Awake()
	{
		Init();
	}
	
	public virtual void Init()
	{
		isPressed = keepPressed;
	}
	
	public override void OnTouchUp()
	{
		isPressed = keepPressed;
	}
	
	public override void OnTouchDown( Vector2 touchPosition )
	{
		isPressed = true;
	}
	
	public void Toggle(bool enable)
	{
		gameObject.SetActive( enable );
		
		// Hiding a held button runs the release logic, so isPressed returns to keepPressed instead
		// of staying true while hidden.
		if( !enable && isPressed ) {
			OnTouchUp();
		}
	}
}
