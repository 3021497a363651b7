/// <summary>
/// A chapter's game modes, one a race type; saved as numbers (GameModeData.modeId).
/// </summary>
public enum GameMode
{
	Classic,
	Duel,
	Checkpoints,
	Destruction,
	Elimination
}
