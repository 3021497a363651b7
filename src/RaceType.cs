/// <summary>
/// Race modes: classic, duel, checkpoints, destruction and elimination.
/// </summary>
public enum RaceType
{
	Classic,
	Duel,
	Checkpoints,
	Destruction,
	Elimination
}
