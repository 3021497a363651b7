/*
 * Checks what follows a race: the results pane, the gold and experience it pays, trophies and map
 * time locks, level-ups and achievements, and what of these survives a restart. One test drives a
 * whole race through the UI. The others build a finished race directly with Finish and open the
 * menu with ToMenu, which is far faster. Everything is read back through DataManager.Instance,
 * PlayerData and UI paths under "Menu/". After EngineHost.Quit, Restart shows what was kept; for
 * Map(0, 0) the first-place goal pays steps of 100, 50 and 25 gold, so 175 for a win.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>After the race: the results and their reward, trophies, level-ups and achievements.</summary>
public class AfterRaceTests : GameTest
{
	static DataManager Data { get { return DataManager.Instance; } }
	static AchievementManager Achievs { get { return Data.achievementManager; } }
	/// <summary>
	/// Indexes the game mode, then the map within it, in chapter 0; for example Map(2, 0) is the
	/// checkpoint map whose tiers below are 5, 4 and 3.
	/// </summary>
	static MapData Map(int mode, int map) { return Data.chapterDataManager[0].gameModes[mode].maps[map]; }

	// A finished race on the map, racers in the given finishing order (0 is the player), then the menu.
	static RaceData Finish(MapData map, params int[] order)
	{
		RaceData race = RaceData.CreateForMap(map, map.parent, Data.carDataManager.LastChosen);
		// Place i goes to racer order[i], with 20 + i as the third value; Finish(m, 2, 0, 1, 3)
		// puts racer 2 first and the player (0) second. With no order the loop sets nothing, and
		// the caller sets results itself, as the checkpoint case does with SetResult(0, 0, 4),
		// whose 4 is then shown in the Result cell.
		for (int i = 0; i < order.Length; i++)
			race.SetResult(order[i], i, 20 + i);
		return race;
	}

	static void ToMenu(RaceData race)
	{
		// The race is marked finished before Menu() runs, and every caller then finds the results
		// pane filled in.
		race.SetFinished();
		Menu();
	}

	/// <summary>
	/// First throws InvalidOperationException when no achievement has this id.
	/// </summary>
	static bool Done(AchievementID id) { return Achievs.achievements.First(a => a.id == id).completed; }

	static string[] Lights()
	{
		// Sprite names in GetComponentsInChildren order; the tests rely on this order when they
		// index entry 8.
		return Find("Menu/PaneAchievements").GetComponentsInChildren<AchievementDisplay>().Select(d => d.statusIcon.sprite.name).ToArray();
	}

	static object Glow()
	{
		Material mat = Find("Menu/PaneMain/PlayBar/Achievements").GetComponent<AchievementsButton>().mat;
		// Reads the Material's private properties dictionary by reflection; the indexer throws
		// KeyNotFoundException if _Speed was never set. The value comes back as object, so
		// Assert.Equal(2f, Glow()) passes only when a float is stored.
		var properties = (Dictionary<string, object>)typeof(Material).GetField("properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mat);
		return properties["_Speed"];
	}

	[Fact]
	public void AWonRaceShowsTheResultsAndContinuePaysThemOnce()
	{
		Menu();
		Go("Single");
		Go("Classic");
		Go("Harbor Sprint");
		// From here the race is played through the UI: a fixed tilt with Throttle held, then 25 s
		// of engine time, after which the player must be first.
		Tap("Play");
		EngineHost.Wait(4f);
		Tap("Continue");
		EngineHost.Wait(4f);
		EngineHost.Tilt(0.0536f);
		EngineHost.Press(Find("Throttle"));
		EngineHost.Wait(25f);

		Assert.Equal("1st", Text("Menu/PaneResults/R1/Pos"));
		Assert.Equal("You", Text("Menu/PaneResults/R1/Name"));
		Assert.Equal("Rookie", Text("Menu/PaneResults/R1/Car"));
		Assert.Equal("100", Text("Menu/PaneResults/R1/Power"));
		// Both sides are sorted, so only the set of names in rows 2 to 4 is checked, not their
		// order.
		Assert.Equal(new[] { "Racer 2", "Racer 3", "Racer 4" }.OrderBy(n => n), new[] { "R2", "R3", "R4" }.Select(r => Text("Menu/PaneResults/" + r + "/Name")).OrderBy(n => n));
		Assert.True(Shows("Congratulations!"));
		Assert.False(Shows("Cancelled"));
		// All three steps of the 1st place goal, nothing collected on the track.
		Assert.Equal("175", Text("Menu/PaneResults/Reward/Gold"));
		Assert.Equal("100", Text("Menu/PaneResults/Reward/Exp"));

		// Continue pays the 175 gold and sets a gold trophy, and the map's entry then carries a
		// time lock showing 5:00.
		Go("Menu/PaneResults/Continue");
		Assert.Equal(175, PlayerData.Gold);
		Assert.Equal(1, PlayerData.Level);
		Assert.Equal(11, PlayerData.Vip);
		Assert.Equal("TrophyGold", Find("Menu/PaneMaps/Anchor/List/MapDisplay(Clone)/Trophy").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("5:00", Text("Menu/PaneMaps/Anchor/List/MapDisplay(Clone)/TimeLockOverlay(Clone)/Time"));
		Assert.True(Done(AchievementID.RacesWithoutDamage1));

		// Kept: the next start shows the trophy and pays nothing again.
		EngineHost.Quit();
		// Restart reloads the saved state; gold of 175, not 350, proves the finished race is not
		// paid again.
		Restart();
		Menu();
		Assert.Equal(GoalTrophy.Gold, Map(0, 0).goal.GetTrophy());
		Assert.True(Map(0, 0).HasCooldown);
		Assert.Equal("175", Text("Menu/InfoBar/Gold"));
	}

	[Fact]
	public void ResultsShowEliminatedDestroyedCancelledAndCheckpointTiers()
	{
		// Racer 2 wins and the player places second, so only this map's silver and bronze steps
		// pay, 90 in all.
		RaceData race = Finish(Map(4, 0), 2, 0, 1, 3);
		ToMenu(race);
		Assert.Equal("2nd", Text("Menu/PaneResults/R2/Pos"));
		Assert.Equal("Eliminated", Text("Menu/PaneResults/R2/Result"));
		Assert.False(Shows("Congratulations!"));
		// Silver and bronze steps.
		Assert.Equal("90", Text("Menu/PaneResults/Reward/Gold"));

		race = Finish(Map(0, 0), 1, 2, 3);
		// Racers 1, 2 and 3 take places 0 to 2, then racer 3 is destroyed and the player
		// cancelled; the player's row becomes R4, the only row with a Cancelled cell.
		race.SetDestroyed(3, 2, 30);
		race.SetCancelled(0, 3);
		ToMenu(race);
		Assert.Equal("Destroyed", Text("Menu/PaneResults/R3/Result"));
		Assert.Equal("Cancelled", Text("Menu/PaneResults/R4/Cancelled"));
		Assert.Null(EngineHost.Find("Menu/PaneResults/R1/Cancelled"));

		race = Finish(Map(2, 0));
		// A player-only race on the checkpoint map: 4 checkpoints reach the silver tier (4) but
		// not gold (5), which is why the reward is 75.
		race.SetResult(0, 0, 4);
		ToMenu(race);
		Assert.Equal("Checkpoints", Text("Menu/PaneResults/Header"));
		Assert.Equal("4", Text("Menu/PaneResults/R1/Result"));
		Assert.Equal(new[] { "5", "4", "3" }, new[] { "Gold", "Silver", "Bronze" }.Select(t => Text("Menu/PaneResults/Tiers/" + t)));
		Assert.Null(EngineHost.Find("Menu/PaneResults/R2"));
		// Silver and bronze steps.
		Assert.Equal("75", Text("Menu/PaneResults/Reward/Gold"));
	}

	[Fact]
	public void ARepeatRacePaysTheRepeatRateAndBonusesOnceThroughEscape()
	{
		ToMenu(Finish(Map(0, 0), 0, 1, 2, 3));
		Go("Menu/PaneResults/Continue");
		// The first win pays the full 175; clearing the cooldown lets the same map be raced again
		// as a repeat.
		Map(0, 0).ClearCooldown();

		RaceData race = Finish(Map(0, 0), 0, 1, 2, 3);
		// Traced: ceil(100 / 2) + ceil(50 / 2) + ceil(25 / 2) = 50 + 25 + 13 = 88 gold, plus the
		// 30 bonus gives 118; experience is 100 / 2 + 20 = 70.
		race.GoldAcquiredByPlayer = 30;
		race.ExpAcquiredByPlayer = 20;
		ToMenu(race);
		// Half of 100, 50, 25 rounded up each, plus the bonuses.
		Assert.Equal("118", Text("Menu/PaneResults/Reward/Gold"));
		Assert.Equal("70", Text("Menu/PaneResults/Reward/Exp"));

		// Two Escapes, each followed by 0.6 s, must leave the results and reach the mode choice,
		// paying 118 exactly once.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Wait(0.6f);
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Wait(0.6f);
		Assert.Equal(175 + 118, PlayerData.Gold);
		Assert.Equal("Tap to Choose Your Mode", Text("Menu/TopBar/Title"));
	}

	[Fact]
	public void ALevelUpUnlocksTheCarsItOpens()
	{
		RaceData race = Finish(Map(0, 0), 0, 1, 2, 3);
		// The race's 100 experience plus this 150 bonus gives 250, enough for level 2.
		race.ExpAcquiredByPlayer = 150;
		ToMenu(race);
		Go("Menu/PaneResults/Continue");

		Assert.Equal(2, PlayerData.Level);
		CarData bruiser = Data.carDataManager.FindCarByModel(CarModel.Car3);
		Assert.True(bruiser.IsUnlocked);
		Assert.False(bruiser.IsOwned);
	}

	[Fact]
	public void ADamagedRaceKeepsItsHitPointsAndDoesNotCountAsWithoutDamage()
	{
		RaceData race = Finish(Map(0, 0), 0, 1, 2, 3);
		// Both calls are needed: the hit points are kept, and the damage flag stops the race
		// counting as without damage.
		race.SetRemainingPlayerHitPoints(70);
		race.SetPlayerReceivedDamage(true);
		ToMenu(race);
		Go("Menu/PaneResults/Continue");

		Assert.False(Done(AchievementID.RacesWithoutDamage1));
		Assert.Equal(70, Data.carDataManager.LastChosen.RemainingPlayerHitpoints);
	}

	[Fact]
	public void AchievementsCompleteWhenTheirCountsAreReached()
	{
		Menu();
		// Owning these two cars is enough for OwnedCars1 but not for OwnedCars2.
		Data.carDataManager.FindCarByModel(CarModel.Car2).Buy();
		Data.carDataManager.FindCarByModel(CarModel.Car4).Buy();
		Assert.True(Done(AchievementID.OwnedCars1));
		Assert.False(Done(AchievementID.OwnedCars2));

		// Five gold trophies held; a won race brings the sixth.
		foreach (MapData map in new[] { Map(0, 1), Map(0, 2), Map(1, 0), Map(2, 0), Map(3, 0) })
			map.CompleteGoal(map.goal.type == GoalType.Checkpoints ? 5 : 1);
		// The five maps above were completed with 5 on checkpoint maps (their gold tier) and 1,
		// first place, elsewhere. GoldTrophies1 is still open while the results show and completes
		// only on Continue.
		ToMenu(Finish(Map(0, 0), 0, 1, 2, 3));
		Assert.False(Done(AchievementID.GoldTrophies1));
		Go("Menu/PaneResults/Continue");
		Assert.True(Done(AchievementID.GoldTrophies1));

		// Bought gold counts as earned.
		Assert.False(Done(AchievementID.EarnedGold1));
		// The next purchase is set to be answered as paid before the gold pack is tapped.
		BillingAndroid.AnswerNextPurchasePaid();
		Go("Menu/InfoBar/BarShop");
		Tap("Menu/PaneShop/Anchor/GoldPack3");
		BillingAndroid.purchaseRequests.Clear();
		Assert.True(Done(AchievementID.EarnedGold1));
	}

	[Fact]
	public void TheAchievementsPaneListsThemAndClaimAllPaysOnce()
	{
		ToMenu(Finish(Map(0, 0), 0, 1, 2, 3));
		Go("Menu/PaneResults/Continue");
		Go("Menu/TopBar/Back");
		Go("Menu/TopBar/Back");
		// After two Backs the main pane is shown; _Speed is 2 while a completed achievement waits
		// to be claimed, and -1 once none does.
		Assert.Equal(2f, Glow());

		Go("Menu/PaneMain/PlayBar/Achievements");
		Assert.True(Shows("Careful"));
		Assert.True(Shows("Finish a race without damage"));
		// 15 entries: entry 8, the one completed by the win, is orange and the other 14 are red.
		Assert.Equal(15, Lights().Length);
		Assert.Equal("LightOrange", Lights()[8]);
		Assert.Equal(14, Lights().Count(l => l == "LightRed"));

		Tap("Menu/PaneAchievements/ClaimAll");
		// Claiming pays 50 once (175 + 50) and removes the ClaimAll button.
		Assert.Equal(175 + 50, PlayerData.Gold);
		Assert.Equal("LightGreen", Lights()[8]);
		Assert.Null(EngineHost.Find("Menu/PaneAchievements/ClaimAll"));
		// Calling the handler directly, with the button gone, must pay nothing more.
		Find("Menu/PaneAchievements").SendMessage("ClaimAllRewards");
		Assert.Equal(175 + 50, PlayerData.Gold);

		EngineHost.Quit();
		// An entry of an achievement no longer in the game is skipped, and the rest still load.
		PlayerPrefs.SetString("Achievs", "1.99;110." + PlayerPrefs.GetString("Achievs").Substring(2));
		PlayerPrefs.Save();
		Restart();
		Menu();
		// After the restart nothing is left to claim, so the glow is off and entry 8 is still
		// green.
		Assert.Equal(-1f, Glow());
		Go("Menu/PaneMain/PlayBar/Achievements");
		Assert.Equal("LightGreen", Lights()[8]);
		Assert.Null(EngineHost.Find("Menu/PaneAchievements/ClaimAll"));
	}
}
