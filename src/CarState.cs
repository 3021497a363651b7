/// <summary>
/// What the car details pane offers for a car.
/// </summary>
public enum CarState
{
	Locked,
	Unlocked,
	Ready,
	Repairable,
	BeingRepaired
}
