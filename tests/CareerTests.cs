/*
 * Drives the single-player part of the menu and checks what it shows against the chapter, mode and
 * map data held by DataManager. Each test starts with Menu(), moves with Go and Tap by name or
 * path, and reads the screen through Text, Texts and Sprite. Progress such as CompleteGoal,
 * AddExp, AddReward and StartCooldown is written straight into the data before the pane that shows
 * it is opened or reopened, so that order matters. Restart() followed by Menu() checks what a
 * reload keeps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The career: chapters, modes, maps and their locks, the rewards list, and starting a race.</summary>
public class CareerTests : GameTest
{
	/// <summary>
	/// Indices count from zero, so Map(0, 1, 0) is the first map of the second entry in the first
	/// chapter's gameModes.
	/// </summary>
	static ChapterData Chapter(int i) { return DataManager.Instance.chapterDataManager[i]; }
	static MapData Map(int chapter, int mode, int map) { return Chapter(chapter).gameModes[mode].maps[map]; }

	/// <summary>
	/// Item1 of each visible text is its path and Item2 its text; the result keeps the order
	/// VisibleTexts gives, and is empty when no visible path ends with pathEnd.
	/// </summary>
	static string[] Texts(string pathEnd)
	{
		return EngineHost.VisibleTexts().Where(t => t.Item1.EndsWith(pathEnd)).Select(t => t.Item2).ToArray();
	}

	/// <summary>
	/// Reads the name of the sprite on the object Find returns; the trophy checks tell states apart
	/// this way, as TrophyNone against TrophyBronze.
	/// </summary>
	static string Sprite(string path)
	{
		return Find(path).GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void SinglePlayerListsTheModesChaptersMapsAndRewards()
	{
		Menu();
		Go("Single");
		Assert.Equal("Tap to Choose Your Mode", Text("Menu/TopBar/Title"));
		Assert.Equal(new[] { "Classic", "Duel", "Checkpoints", "Destruction", "Elimination" }, Texts("GameModeDisplay(Clone)/Name"));
		Assert.Equal(new[] { "0%", "0%", "0%", "0%", "0%" }, Texts("GameModeDisplay(Clone)/Completion"));
		// At the start only one of the five modes shows a gold price and one a level lock of 2.
		Assert.Equal(new[] { "100" }, Texts("GameModeDisplay(Clone)/Price/Amount"));
		Assert.Equal(new[] { "2" }, Texts("LevelLockOverlay(Clone)/Level"));

		Go("Chapters");
		Assert.Equal("Tap to Choose Your Chapter", Text("Menu/TopBar/Title"));
		Assert.Equal(new[] { "Chapter 1", "Chapter 2" }, Texts("/Name"));
		Assert.Equal("2", Text("Menu/PaneChapters/List/Chapter2/LevelLockOverlay(Clone)/Level"));

		Go("Chapter 1");
		Go("Classic");
		Assert.Equal(new[] { "Harbor Sprint", "Canyon Run", "City Traffic", "Night Loop" }, Texts("MapDisplay(Clone)/Name"));
		// The first map has no trophy yet, and the trophy lock on a later map asks for bronze.
		Assert.Equal("TrophyNone", Sprite("Menu/PaneMaps/Anchor/List/MapDisplay(Clone)/Trophy"));
		Assert.Equal("TrophyBronze", Sprite("Menu/PaneMaps/Anchor/List/MapDisplay(Clone)/TrophyLockOverlay(Clone)/Trophy"));
		Assert.Equal(new[] { "2" }, Texts("LevelLockOverlay(Clone)/Level"));
		Assert.Equal(new[] { "200" }, Texts("Price/Amount"));

		Go("Rewards");
		Assert.Equal(new[] { "Harbor Sprint", "Canyon Run", "City Traffic", "Night Loop" }, Texts("MapRewards(Clone)/Name"));
		// Goal labels come three to a map, so Take(3) keeps the first map's places.
		Assert.Equal(new[] { "1st", "2nd", "3rd" }, Texts("Goal").Take(3));
		// Skip(1) drops the first label ending in /Gold; the next four are the first map's three
		// gold steps and the second map's first.
		Assert.Equal(new[] { "100", "50", "25", "120" }, Texts("/Gold").Skip(1).Take(4));
		Assert.Equal(new[] { "50", "30", "20" }, Texts("/Exp").Take(3));
		// No goal is complete yet, so nothing reads Done.
		Assert.False(Shows("Done"));
	}

	[Fact]
	public void PlayOnAReadyMapShowsTheLoaderThenTheTrackScene()
	{
		Menu();
		Go("Single");
		Go("Classic");
		Go("Harbor Sprint");
		Assert.Equal("Rookie", Text("Menu/PaneCarDetails/Left/CarName"));

		Tap("Play");
		Assert.Equal("Harbor Sprint", Text("RaceLoader(Clone)/Top/Map"));
		Assert.Equal("1", Text("RaceLoader(Clone)/Top/Laps"));
		Assert.Equal("Classic", Text("RaceLoader(Clone)/Top/Mode"));
		Assert.Equal("Get to the finish line first", Text("RaceLoader(Clone)/Top/Instruction"));
		Assert.Equal("TrophyNone", Sprite("RaceLoader(Clone)/Top/Trophy"));
		// All three steps are still to earn: 100+50+25 gold, 50+30+20 exp.
		Assert.Equal("175", Text("RaceLoader(Clone)/Bottom/Rewards/Gold"));
		Assert.Equal("100", Text("RaceLoader(Clone)/Bottom/Rewards/XP"));
		Assert.Equal("0", Text("RaceLoader(Clone)/Bottom/Bonus/Gold"));
		// Play has stored chapter index 0; the key read back as -1 would mean it was never
		// written.
		Assert.Equal(0, PlayerPrefs.GetInt("SavedChapterIndex", -1));

		EngineHost.Wait(4f);
		Assert.True(RaceLoader.instance == null);
		Assert.NotNull(GameController.instance);
		// After the 4 second load the loader is gone and the track holds four cars, the player's
		// first.
		Assert.Equal(4, GameController.instance.cars.Count(car => car != null));
		Assert.True(GameController.instance.cars[0].isPlayer);
	}

	[Fact]
	public void TheNextChapterNeedsTheLevelAndCompletionOfTheOneBefore()
	{
		Menu();
		Map(0, 0, 0).CompleteGoal(1);
		Go("Single");
		Go("Chapters");
		// Classic at 1 of 4 maps is 25%, the chapter of 5 modes 5%.
		Assert.Equal("5%", Text("Menu/PaneChapters/List/Chapter1/Completion"));
		Assert.Equal("2", Text("Menu/PaneChapters/List/Chapter2/LevelLockOverlay(Clone)/Level"));

		// 100 exp lifts the player to level 2, so the level lock gives way to the completion lock
		// of 20%.
		PlayerData.AddExp(100);
		// Back and then Chapters again rebuild the pane, so it reads the changed data.
		Go("Back");
		Go("Chapters");
		Assert.Equal("GET 20%", Text("Menu/PaneChapters/List/Chapter2/CompletionLockOverlay(Clone)/Completion"));
		// Chapter 2 is still locked, so the tap leaves the chapters pane on screen.
		Go("Chapter 2");
		Assert.Equal("Tap to Choose Your Chapter", Text("Menu/TopBar/Title"));

		// A goal on a map of the second mode lifts chapter 1 from 5% to 25%, past the 20% asked,
		// so the GET label goes and chapter 2 opens.
		Map(0, 1, 0).CompleteGoal(1);
		Go("Back");
		Go("Chapters");
		Assert.Equal("25%", Text("Menu/PaneChapters/List/Chapter1/Completion"));
		Assert.False(Shows("GET"));
		Go("Chapter 2");
		Assert.Equal(new[] { "Classic" }, Texts("GameModeDisplay(Clone)/Name"));
	}

	[Fact]
	public void ModesUnlockByLevelOrForTheirPrice()
	{
		Menu();
		Go("Single");
		// Elimination, last in the list, is dragged into view.
		EngineHost.Drag(Find("Destruction"), -400f, 0f);
		// With no gold Destruction, priced 100, raises the insufficient funds popup instead of
		// opening.
		Go("Elimination");
		Go("Destruction");
		Assert.Equal("Tap to Choose Your Mode", Text("Menu/TopBar/Title"));
		Assert.True(Shows("You don't have enough"));
		Tap("PopupInsufficientFunds(Clone)/Close");

		// The Reward fields here are gold, VIP and exp: 100 exp reaches level 2, which opens
		// Elimination, and the 100 gold price leaves 150 - 100 = 50.
		PlayerData.AddReward(new Reward(150, 0, 100));
		Go("Destruction");
		Assert.Equal("Are you sure you want to unlock?", Text("PopupSpend(Clone)/Body"));
		Go("UNLOCK");
		Go("Elimination");
		Assert.Equal(50, PlayerData.Gold);
		Assert.True(Chapter(0).GetGameMode(GameMode.Destruction).isUnlocked);
		Assert.True(Chapter(0).GetGameMode(GameMode.Elimination).isUnlocked);
		Assert.Empty(Texts("GameModeDisplay(Clone)/Price/Amount"));
		Go("Destruction");
		Assert.Equal(new[] { "Scrap Yard" }, Texts("MapDisplay(Clone)/Name"));
	}

	[Fact]
	public void MapsUnlockByThePreviousTrophyLevelOrPrice()
	{
		Menu();
		// The goal given here counts as the bronze on the first map.
		Map(0, 0, 0).CompleteGoal(3);
		PlayerData.AddReward(new Reward(200, 0, 0));
		Go("Single");
		Go("Classic");
		// A bronze on Harbor Sprint opens Canyon Run; City Traffic waits for level 2.
		Assert.Null(EngineHost.Find("Menu/PaneMaps/Anchor/List/MapDisplay(Clone)/TrophyLockOverlay(Clone)"));
		Assert.True(Map(0, 0, 1).isUnlocked);
		// City Traffic still needs level 2, so the tap leaves it locked.
		Go("City Traffic");
		Assert.False(Map(0, 0, 2).isUnlocked);

		// Night Loop costs 200 gold, all the player has, so unlocking it leaves 0.
		Go("Night Loop");
		Go("UNLOCK");
		Assert.True(Map(0, 0, 3).isUnlocked);
		Assert.Equal(0, PlayerData.Gold);
		// A second tap on the now open map shows the car details.
		Go("Night Loop");
		Assert.Equal("Rookie", Text("Menu/PaneCarDetails/Left/CarName"));
	}

	[Fact]
	public void AMapOnCooldownCountsDownAndItsSkipIsPaid()
	{
		Menu();
		Map(0, 0, 0).StartCooldown();
		Go("Single");
		Go("Classic");
		// The skip price of 1 is paid in VIP: 10 - 1 = 9 after the skip.
		Assert.Equal("5:00", Texts("TimeLockOverlay(Clone)/Time")[0]);
		Assert.Equal("1", Texts("MapDisplay(Clone)/Price/Amount")[0]);
		EngineHost.Wait(2f);
		Assert.Equal("4:58", Texts("TimeLockOverlay(Clone)/Time")[0]);

		Go("Harbor Sprint");
		Assert.Equal("Are you sure you want to skip?", Text("PopupSpend(Clone)/Body"));
		Go("SKIP");
		Assert.Equal(9, PlayerData.Vip);
		// Once skipped, no time label with a colon is left on screen.
		Assert.False(Shows(":"));
		Restart();
		Menu();
		// The skip is saved, so the cooldown is gone after the reload.
		Assert.False(Map(0, 0, 0).HasCooldown);
	}

	[Fact]
	public void ACarShortOfPowerGetsTheWindowAndOpponentsComeFromTheMapsAIData()
	{
		Menu();
		Map(0, 0, 0).CompleteGoal(3);
		Go("Single");
		Go("Classic");
		Go("Canyon Run");
		Tap("Play");
		// Canyon Run asks 110 power, more than the Rookie has now.
		Assert.Equal("110", Text("Menu/PaneCarDetails/PowerWindow/Required"));
		// The window takes the taps meant for the arrows beneath it.
		Tap("Menu/PaneCarDetails/Arrows/NextCar");
		Assert.Equal("Rookie", Text("Menu/PaneCarDetails/Left/CarName"));
		Go("Tuning");
		Assert.NotNull(Find("Menu/PaneCarDetails/UpgradeWindow"));

		// Mountain Pass asks 130, over the Rookie's 125 at most: a stronger car is offered.
		Map(0, 1, 0).CompleteGoal(1);
		// Both goals together bring chapter 1 to the completion chapter 2 asks; 150 gold and 100
		// exp pay Sprinter's price and reach level 2.
		Map(0, 0, 0).CompleteGoal(1);
		PlayerData.AddReward(new Reward(150, 0, 100));
		Go("CloseUpgrades");
		Go("Back");
		Go("Back");
		Go("Chapters");
		Go("Chapter 2");
		Go("Classic");
		Go("Mountain Pass");
		Tap("Play");
		Assert.Equal("You need car | with more power!", Text("Menu/PaneCarDetails/PowerWindow/Body").Replace("\n", " | "));
		Go("PowerConfirm");
		// PowerConfirm swaps the details over to the offered car.
		Assert.Equal("Sprinter", Text("Menu/PaneCarDetails/Left/CarName"));
		Go("Buy");
		Go("BUY");
		// The new car is shown in showcase mode; a tap on it brings the buttons back.
		Go("CarView");
		Tap("Play");
		// Sprinter is still under the 130 asked, so Play raises the window again and PlayAnyway
		// starts the race regardless.
		Tap("PlayAnyway");

		RacePlayerData[] racers = RaceData.current.racers;
		// racers[0] is the player, in the car just bought.
		Assert.Equal(CarModel.Car2, racers[0].carParams.data.model);
		// Each opponent's car at level 1 of every stat: 5 power a level, the hit points of level 1.
		Assert.Equal(new[] { CarModel.Car3, CarModel.Car4, CarModel.Car5 }, racers.Skip(1).Select(r => r.carParams.data.model));
		Assert.Equal(new[] { 145, 155, 165 }, racers.Skip(1).Select(r => r.carParams.power));
		Assert.Equal(new[] { 160, 180, 200 }, racers.Skip(1).Select(r => r.carParams.hitPoints));

		EngineHost.Wait(4f);
		Restart();
		Menu();
		// The car raced in is stored as last chosen and outlives a reload.
		Assert.Equal("Sprinter", DataManager.Instance.carDataManager.LastChosen.displayName);
	}
}
