using UnityEngine;

/// <summary>
/// Roller that moves its object along local x.
/// </summary>
public class HorizontalRoller : Roller
{
	protected override float Along(Vector2 move)
	{
		return move.x;
	}

	protected override void ApplyMove()
	{
		tf.SetLocalPositionX(currentCoord);
	}
}
