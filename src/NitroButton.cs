/*
 * Raises the button material's color amplification to 1.3 while touched and restores it to 1 on
 * release.
 */
using UnityEngine;

public class NitroButton : MultiTouchButton
{
	public Material mat;
	
	void Awake()
	{
		mat.SetFloat( "_ColorAmp", 1f );
	}
	
	public override void OnTouchDown( Vector2 position )
	{
		base.OnTouchDown(position);
		mat.SetFloat( "_ColorAmp", 1.3f );
	}
	
	public override void OnTouchUp()
	{
		base.OnTouchUp();
		mat.SetFloat( "_ColorAmp", 1f );
	}
}
