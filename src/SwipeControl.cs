/*
 * Turns a vertical drag into brake or nitro flags. The first finger's y sets the origin, and a
 * drag of more than treshold times screen height sets brake upward or nitro downward. Lifting
 * every finger clears both flags.
 */
using UnityEngine;

public class SwipeControl : MultiTouchable
{
	private int touchCount;
	
	private float initCoord;
	public float treshold = 0.2f;
	
	public bool brake, nitro;
	
	private float coordFactor;
	
	void Awake()
	{
		coordFactor = 1f / Screen.height;
	}
	
	private void Start()
	{
	}
	
	public override void OnTouchDown(Vector2 position)
	{
		touchCount++;
		
		if (touchCount == 1)
		{
			initCoord = position.y;
		}
	}
	
	public override void OnTouchDrag(Vector2 position)
	{
		// Once either flag is set, it stays set until all touches end.
		if (!brake && !nitro)
		{
			// Up is positive, down is negative *away from center*
			float move = (position.y - initCoord) * coordFactor;
			
			if (move > treshold)
			{
				brake = true;
			}
			else if (move < -treshold)
			{
				nitro = true;
			}
		}
	}
	
	public override void OnTouchUp()
	{
		touchCount--;
		
		if (touchCount == 0)
		{
			brake = nitro = false;
		}
	}
}
