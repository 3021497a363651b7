/// <summary>
/// Steering input choice: tilt or buttons.
/// </summary>
public enum SteeringMethod
{
	Tilt,
	Buttons
}
