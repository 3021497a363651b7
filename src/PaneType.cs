/// <summary>
/// The menu's panes; MenuControl shows them by type.
/// </summary>
public enum PaneType
{
	Main,
	Garage,
	CarDetails,
	ChooseChapter,
	ChooseGameMode,
	ChooseMap,
	MapRewards,
	Results,
	Shop,
	Options,
	Achievements
}
