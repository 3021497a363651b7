/// <summary>
/// Trophy earned on a map's goal, from none up to gold; SpriteManager.GetTrophyIcon gives each its sprite.
/// </summary>
public enum GoalTrophy
{
	None,
	Bronze,
	Silver,
	Gold
}
