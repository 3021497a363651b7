using UnityEngine;

/// <summary>
/// The player's input to the car: race buttons and swipes for throttle, brake, drift and nitro,
/// steering by tilt or buttons as the options say.
/// </summary>
public class CarController : MonoBehaviour
{
	public float steer;
	public float throttle;
	public bool brake;
	public bool drift;
	public bool nitro;

	Drivetrain drivetrain;
	Nitro nitroTank;
	SwipeControl swipe;

	void Awake()
	{
		drivetrain = GetComponent<Drivetrain>();
		nitroTank = GetComponent<Nitro>();
	}

	void Start()
	{
		// The race buttons may be hidden at this point, so inactive children are searched too.
		swipe = GameController.instance.ui.GetComponentsInChildren<SwipeControl>(true)[0];
	}

	void Update()
	{
		ControlButtons controls = ControlButtons.instance;

		if (Options.SteeringMethod == SteeringMethod.Tilt)
			steer = GyroControl.Instance.currentInput;
		else
			steer = (controls.Right ? 1f : 0f) - (controls.Left ? 1f : 0f);

		throttle = controls.Throttle ? 1f : 0f;
		brake = controls.Brake || swipe.brake;
		drift = controls.Drift;
		nitro = controls.Nitro || swipe.nitro;

		drivetrain.steer = steer;
		drivetrain.throttle = throttle;
		drivetrain.brake = brake ? 1f : 0f;
		drivetrain.drift = drift;

		nitroTank.Toggle(nitro);
		// An empty tank turns the nitro button off, so it is pressed again after a refill.
		if (nitro && !nitroTank.on)
		{
			controls.Reset();
		}
	}
}
