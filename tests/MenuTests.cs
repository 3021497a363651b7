/*
 * Checks the menu's start-up and its pane handling: which panes show, how Back, Escape and the
 * pane buttons move between them, and what the player holds across restarts. Panes() reads the
 * names of the active Pane objects under Menu, so a single name means exactly one pane is on
 * screen. Escape presses the key and waits 0.6 seconds for the slide to end.
 */
using System.Linq;
using Core;
using UnityEngine;
using Xunit;

/// <summary>The menu: start-up, moving between panes, and what the player has across restarts.</summary>
public class MenuTests : GameTest
{
	static void Escape()
	{
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Wait(0.6f);
	}

	// The names of the panes on screen.
	static string Panes()
	{
		return string.Join(",", Find("Menu").GetComponentsInChildren<Pane>().Where(p => p.gameObject.activeSelf).Select(p => p.name));
	}

	[Fact]
	public void AFirstRunStartsOnceOnTheMainPaneWithZeroGoldTenVipLevelOne()
	{
		Menu();

		Assert.Equal("PaneMain", Panes());
		Assert.Equal("0", Text("Menu/InfoBar/Gold"));
		Assert.Equal("10", Text("Menu/InfoBar/Vip"));
		Assert.Equal("1", Text("Menu/InfoBar/Level"));
		// No exp yet, so the exp bar has an x scale of 0.
		Assert.Equal(0f, Find("Menu/InfoBar/Xp/Bar").transform.localScale.x);

		// Back to the menu, as after a race: no second start-up.
		Menu();
		// A second Menu() neither starts a new session nor makes a second DataManager.
		Assert.Equal(1, Global.SessionCount);
		Assert.Single(Object.FindObjectsOfType<DataManager>());
		Assert.Equal("PaneMain", Panes());
	}

	[Fact]
	public void EachMainPaneButtonOpensItsPaneAndBackOrEscapeReturns()
	{
		Menu();
		string[][] buttons = {
			new[] { "Garage", "PaneGarage" }, new[] { "Single", "PaneModes" }, new[] { "Achievements", "PaneAchievements" },
			new[] { "Menu/PaneMain/PlayBar/Shop", "PaneShop" }, new[] { "Settings", "PaneOptions" }, new[] { "Menu/TopBar/Options", "PaneOptions" } };
		bool byKey = false;
		foreach (string[] button in buttons)
		{
			Go(button[0]);
			Assert.Equal(button[1], Panes());
			// The assignment flips byKey and tests its new value, so the buttons take turns
			// leaving by Escape and by Back.
			if (byKey = !byKey)
				Escape();
			else
				Go("Back");
			Assert.Equal("PaneMain", Panes());
		}
		// No promo shows in the first session.
		Assert.True(EngineHost.Find("Menu/PaneMain/Promo") == null);

		// A special pack runs from the second session once two games are played, one won, and a
		// second race is open.
		Global.AddGameCount();
		Global.AddGameCount();
		Global.AddGameBalance();
		DataManager.Instance.chapterDataManager[0].gameModes[3].Unlock();
		// Quit saves the counts and the unlock, and the Restart then begins the second session.
		EngineHost.Quit();
		Restart();
		Menu();
		Go("SpecialPack");
		Assert.Equal("PaneCarDetails", Panes());
		Assert.Equal("Phantom", Text("CarName"));
		Go("Back");
		Assert.Equal("PaneMain", Panes());
	}

	[Fact]
	public void WhatThePlayerHasIsAsLeftAfterARestart()
	{
		Menu();
		Go("DebugXp");
		Go("DebugXp");
		Go("Settings");
		Go("Camera");
		Go("Units");
		Go("Back");
		DataManager data = DataManager.Instance;
		PlayerData.AddReward(new Reward(1000, 5, 0));
		data.carDataManager[1].Buy();
		data.carDataManager[4].Buy();
		data.carDataManager.LastChosen = data.carDataManager[4];
		MapData map = data.chapterDataManager[0].gameModes[0].maps[0];
		map.CompleteGoal(1);
		// The map is saved by hand so its goal is on disk before the Quit.
		map.Save();
		EngineHost.Quit();

		Restart();
		Menu();
		data = DataManager.Instance;
		// 400 xp from level 0: 100, 100 and 150 to level 3 with 50 left, a VIP a level.
		Assert.Equal("1 000", Text("Menu/InfoBar/Gold"));
		Assert.Equal("18", Text("Menu/InfoBar/Vip"));
		Assert.Equal("4", Text("Menu/InfoBar/Level"));
		Assert.Equal(50, PlayerData.Xp);
		// The 50 exp left fill a quarter of the bar.
		Assert.Equal(0.25f, Find("Menu/InfoBar/Xp/Bar").transform.localScale.x, 3);
		Assert.Equal(new[] { "Rookie", "Sprinter", "Titan" }, data.carDataManager.datas.Where(c => c.IsOwned).Select(c => c.displayName));
		Assert.Equal("Titan", data.carDataManager.LastChosen.displayName);
		Assert.Equal(3, data.chapterDataManager[0].gameModes[0].maps[0].GetAcquiredTrophyValue());
		// Owning more than the first car completes the OwnedCars1 achievement.
		Assert.True(data.achievementManager.achievements.Single(a => a.id == AchievementID.OwnedCars1).completed);
		Go("Settings");
		Assert.Equal("Immersive", Text("Menu/PaneOptions/Anchor/Camera"));
		Assert.Equal("MPH", Text("Menu/PaneOptions/Anchor/Units"));
	}

	[Fact]
	public void BackWalksTheHistoryAndStaysAtTheFirstPane()
	{
		Menu();
		Go("Single");
		Go("Chapters");
		Assert.Equal("PaneChapters", Panes());
		Go("Back");
		Assert.Equal("PaneModes", Panes());
		Go("Back");
		// Back and Escape on the first pane leave it showing, with input back on.
		Go("Back");
		Escape();
		Assert.Equal("PaneMain", Panes());
		Assert.True(MenuControl.inputEnabled);
	}

	[Fact]
	public void InputIsOffWhileAPaneSlides()
	{
		Menu();
		// Without a wait the pane is still sliding: the Back tap and Escape that follow are
		// ignored, and the garage opens all the same.
		EngineHost.Tap(Find("Garage"));
		Assert.False(MenuControl.inputEnabled);
		EngineHost.Tap(Find("Back"));
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Wait(1f);

		Assert.Equal("PaneGarage", Panes());
		Assert.True(MenuControl.inputEnabled);
	}

	[Fact]
	public void EscapeClosesAnOpenPopupOrWindowBeforeThePane()
	{
		Menu();
		Go("Garage");
		Go("Rookie");
		// A pane that cannot hide yet closes its window instead.
		Go("Upgrades");
		Assert.True(Find("UpgradeWindow").activeSelf);
		Escape();
		Assert.True(EngineHost.Find("UpgradeWindow") == null);
		Assert.Equal("PaneCarDetails", Panes());
		// With the window closed, the next Escape closes the pane itself.
		Escape();

		Go("Sprinter");
		Go("Buy");
		// With no gold, Buy raises the popup, and Escape closes only that.
		Assert.True(EngineHost.Find("PopupInsufficientFunds(Clone)") != null);
		Escape();
		Assert.True(EngineHost.Find("PopupInsufficientFunds(Clone)") == null);
		Assert.Equal("PaneCarDetails", Panes());
		Escape();
		Assert.Equal("PaneGarage", Panes());
	}
}
