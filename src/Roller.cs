using UnityEngine;

/// <summary>
/// Moves its object along one axis as a finger drags, between start and end. Its buttons
/// (RollerButton, RollerIntButton) pass their drags on; a collider on the roller's own object takes
/// drags between them.
/// </summary>
public abstract class Roller : Touchable
{
	public float start;
	public float end;

	protected float currentCoord;
	protected Transform tf;

	private bool isHeld;
	private Vector2 lastInput;

	public virtual void Init()
	{
		tf = transform;
	}

	public void Pressed(Vector2 input)
	{
		isHeld = true;
		lastInput = input;
	}

	/// <summary>
	/// The content follows the finger: the UI camera is orthographic with size 1, so the screen
	/// height is two world units.
	/// </summary>
	public void Dragged(Vector2 input)
	{
		if (isHeld)
		{
			currentCoord = Mathf.Clamp(currentCoord + Along(input - lastInput) * 2f / Screen.height, start, end);
			lastInput = input;
			ApplyMove();
		}
	}

	public void Released()
	{
		isHeld = false;
	}

	public void MoveToStart()
	{
		currentCoord = start;
		ApplyMove();
	}

	public void MoveToEnd()
	{
		currentCoord = end;
		ApplyMove();
	}

	public override void OnTouchDown()
	{
		Pressed(Input.mousePosition);
	}

	public override void OnTouchDrag()
	{
		Dragged(Input.mousePosition);
	}

	public override void OnTouchUp()
	{
		Released();
	}

	/// <summary>
	/// The part of a screen movement along the roller's axis.
	/// </summary>
	protected abstract float Along(Vector2 move);

	/// <summary>
	/// Puts the object at currentCoord.
	/// </summary>
	protected abstract void ApplyMove();
}
