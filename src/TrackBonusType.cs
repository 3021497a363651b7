/// <summary>
/// Kinds of track bonus: repair, nitro, gold, exp or SuperPlace.
/// </summary>
public enum TrackBonusType
{
	Repair,
	Nitro,
	Gold,
	Exp,
	SuperPlace
}
