/// <summary>
/// The game's cars; CarData.model and the content's carModelsByLevel name them.
/// </summary>
public enum CarModel
{
	Car1,
	Car2,
	Car3,
	Car4,
	Car5
}
