/// <summary>
/// The five car statistics: hit points, acceleration, speeds and nitro amount.
/// </summary>
public enum CarStatType
{
	HitPoints,
	Acceleration,
	MaxSpeed,
	NitroSpeed,
	NitroAmount
}
