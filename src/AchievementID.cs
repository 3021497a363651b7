/// <summary>
/// Saved as numbers, so new ids go at the end.
/// </summary>
public enum AchievementID
{
	OwnedCars1,
	OwnedCars2,
	FullyUpgraded1,
	FullyUpgraded2,
	FullyUpgraded3,
	GoldTrophies1,
	GoldTrophies2,
	GoldTrophies3,
	RacesWithoutDamage1,
	RacesWithoutDamage2,
	RacesWithoutDamage3,
	RacesWithoutDamage4,
	RacesWithoutDamage5,
	EarnedGold1,
	EarnedGold2
}
