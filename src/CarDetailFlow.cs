/// <summary>
/// Where the car details pane was opened from: the garage, or picking the car for a race.
/// </summary>
public enum CarDetailFlow
{
	Garage,
	Race
}
