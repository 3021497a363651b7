/*
 * Exposes the driving buttons' pressed states as properties, reached through a static instance set
 * in Awake, so driving code can poll input each frame. Nitro is a separate flag that is toggled
 * rather than read from a button.
 */
using UnityEngine;

/// <summary>
/// Reads the touch driving buttons; Left and Right steer when the options choose button steering.
/// </summary>
public class ControlButtons : MonoBehaviour
{
    public static ControlButtons instance;

	public BoolButton throttleButton;
	public BoolButton brakeButton;
	public BoolButton driftButton;
	public BoolButton nitroButton1;
	public BoolButton nitroButton2;
	public BoolButton leftButton, rightButton;

	private bool nitro;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

	public bool Throttle
	{
		get { return throttleButton.isPressed; }
	}

	public bool Brake
	{
		get { return brakeButton.isPressed; }
	}
	
	public bool Drift
	{
		get { return driftButton.isPressed; }
	}
	
	public bool Nitro
	{
		get { return nitro; }
	}
	
	public bool Left
	{
		get { return leftButton.isPressed; }
	}
	
	public bool Right
	{
		get { return rightButton.isPressed; }
	}
	
	/// <summary>
	/// Clears only the nitro flag; button states are left as they are.
	/// </summary>
	public void Reset()
	{
		nitro = false;
	}
	
	private void ToggleNitroAction()
	{
		nitro = !nitro;
	}

    public void Toggle( bool enabled )
    {
        gameObject.SetActive( enabled );
    }
}
