/*
 * Brake button whose sprite follows the finger while held, fades between 20% and full opacity, and
 * eases back to its rest spot after release.
 */
using UnityEngine;

public class BrakeButton : BoolButton
{
	public SpriteRenderer brakeRenderer;
	private Transform brakeTf;
	
	private Color color;
	private float currentAlpha;
	
	public Camera cam;
	private Rect rect;
	
	Vector3 initialPosition;
	
	void Start()
	{
		// Start runs after Awake has called Init, so brakeTf is already cached when the rest
		// position is recorded.
		initialPosition = brakeTf.localPosition;
	}
	
	public override void Init()
	{
		base.Init();
		
		brakeTf = brakeRenderer.transform;
		
		color = brakeRenderer.color;
		
		SetAlpha(0.2f);
	}
	
	public override void OnTouchDown( Vector2 position )
	{
		base.OnTouchDown( position );
		
		// Depth 2 puts the sprite two units in front of cam.
		brakeTf.position = cam.ScreenToWorldPoint( new Vector3(position.x, position.y, 2) );
	}
	
	public override void OnTouchDrag( Vector2 position )
	{
		base.OnTouchDrag( position );
		
		brakeTf.position = cam.ScreenToWorldPoint( new Vector3(position.x, position.y, 2) );
	}
	
	void Update()
	{
		// Alpha changes by 2 per second, so a full fade in or out takes half a second.
		currentAlpha += isPressed ? Time.deltaTime * 2 : -Time.deltaTime * 2;
		currentAlpha = Mathf.Clamp01( currentAlpha );
		
		// The floor keeps the released button faintly visible at 0.2 instead of fading out
		// completely.
		if( currentAlpha < 0.2f ) {
			currentAlpha = 0.2f;
		}
		
		SetAlpha( currentAlpha );
		
		
		if( !isPressed )
		{
			// A frame-scaled lerp factor makes the sprite move quickly at first, then slow as it
			// nears the rest position.
			brakeTf.localPosition = Vector3.Lerp( brakeTf.localPosition, initialPosition, Time.deltaTime * 3 );
		}
	}
	
	void SetAlpha( float alpha )
	{
		color.a = alpha;
		brakeRenderer.color = color;
	}
}
