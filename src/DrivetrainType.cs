/// <summary>
/// Which wheels drive the car.
/// </summary>
public enum DrivetrainType
{
	FWD,
	RWD,
	AWD
}
