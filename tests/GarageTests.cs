/*
 * Exercises the garage and car-details panes against the CarData list in DataManager: browsing,
 * buying, unlocking, respraying, repairing and upgrading. OpenGarage and OpenCar wait 0.6 seconds
 * after each tap so the pane has finished sliding and input is back on. Repairs and upgrades run
 * on saved timers; a test either waits, or rewrites the saved timers with RunOut and then loads
 * that string, through Load on a live car or through PlayerPrefs and a Restart.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The garage and the car details: browse, buy, unlock, respray, repair, upgrade.</summary>
public class GarageTests : GameTest
{
	/// <summary>
	/// Prefix for every path passed to Shown.
	/// </summary>
	const string Details = "Menu/PaneCarDetails/";

	static CarData Car(int index)
	{
		return DataManager.Instance.carDataManager[index];
	}

	/// <summary>Starts the menu with the given gold and opens the garage.</summary>
	static void OpenGarage(int gold = 0)
	{
		Menu();
		// Gold is added only when asked for, so the default opens with a balance of zero.
		if(gold > 0)
			PlayerData.AddReward(new Reward(gold, 0, 0));
		Tap("Garage");
		EngineHost.Wait(0.6f);
	}

	static void OpenCar(int index)
	{
		// carDisplays is indexed like carDataManager: index 1 is Sprinter in both.
		EngineHost.Tap(MenuControl.instance.garagePane.carDisplays[index].gameObject);
		EngineHost.Wait(0.6f);
	}

	static string Shown(string path)
	{
		return Text(Details + path);
	}

	/// <summary>A car's save with every running timer moved to the past, as if its time had gone by.</summary>
	static string RunOut(CarData car)
	{
		// Any run of 15 or more digits is taken as a tick count and set to five seconds ago; a
		// DateTime tick count has 18 digits, while short fields such as levels and the colour
		// index are left as they are.
		return Regex.Replace(car.GetSaveString(), @"\d{15,}", DateTime.Now.AddSeconds(-5).Ticks.ToString());
	}

	static void LetTimersRunOutWhileClosed(CarData car)
	{
		// Saved at once so the next Restart loads the rewritten string.
		PlayerPrefs.SetString(car.saveKey, RunOut(car));
		PlayerPrefs.Save();
	}

	[Fact]
	public void TheGarageListsEveryCarAndTheArrowsCycleThroughThem()
	{
		OpenGarage();
		foreach(string name in new[] { "Rookie", "Sprinter", "Bruiser", "Phantom", "Titan" })
			Assert.True(Shows(name), name);

		OpenCar(1);
		Assert.Equal("Sprinter", Shown("Left/CarName"));
		Assert.Equal("110", Shown("Left/Power"));
		Assert.Equal("(MAX: 135)", Shown("Left/MaxPower"));
		Tap("NextCar");
		Assert.Equal("Bruiser", Shown("Left/CarName"));
		Tap("PrevCar");
		// The arrows wrap: three steps back from Bruiser pass Sprinter and Rookie and land on
		// Titan, the last car.
		Tap("PrevCar");
		Tap("PrevCar");
		Assert.Equal("Titan", Shown("Left/CarName"));

		// With the upgrade window open only owned cars come in turn.
		Car(2).Buy();
		Car(2).SetNotNew();
		// From Titan the next car wraps to Rookie; NextOwnedCar then skips the unowned Sprinter to
		// Bruiser, and wraps past Phantom and Titan back to Rookie.
		Tap("NextCar");
		Tap("Upgrades");
		Tap("NextOwnedCar");
		Assert.Equal("Bruiser", Shown("Left/CarName"));
		Tap("NextOwnedCar");
		Assert.Equal("Rookie", Shown("Left/CarName"));
	}

	[Fact]
	public void BuyingACarSpendsItsPriceAndOwnsItAfterARestart()
	{
		OpenGarage(1000);
		OpenCar(1);
		Assert.Equal("Buy for:", Shown("BottomBar/Price/Label"));
		Assert.Equal("150", Shown("BottomBar/Price/Amount"));

		Tap("Buy");
		Assert.Equal("150", Text("PopupSpend(Clone)/Price1"));
		Tap("Confirm");
		// 1000 - 150 = 850.
		Assert.Equal(850, PlayerData.Gold);
		Assert.True(Shows("NEW CAR!"));

		Restart();
		OpenGarage();
		Assert.True(Car(1).IsOwned);
		Assert.Equal(850, PlayerData.Gold);
	}

	[Fact]
	public void ALockedCarShowsItsLevelAndPayingUnlocksAndBuysIt()
	{
		OpenGarage();
		OpenCar(2);
		// Bruiser needs level 3; paying 5 VIP (10 - 5 = 5) both unlocks and owns it.
		Assert.Equal("3", Shown("Lock/Level"));
		Assert.Equal("Unlock for:", Shown("BottomBar/Price/Label"));
		Assert.Equal("5", Shown("BottomBar/Price/Amount"));

		Tap("Unlock");
		Tap("Confirm");
		Assert.Equal(5, PlayerData.Vip);
		Assert.True(Car(2).IsUnlocked && Car(2).IsOwned);
	}

	[Fact]
	public void ACarUnlocksByItselfOnceThePlayerReachesItsLevel()
	{
		Menu();
		// 200 exp gives levels 2 and 3, Bruiser's level, so it unlocks by itself but still has to
		// be bought for 300 gold.
		PlayerData.AddReward(new Reward(0, 0, 200));
		Tap("Garage");
		EngineHost.Wait(0.6f);
		OpenCar(2);

		Assert.True(Car(2).IsUnlocked);
		Assert.False(Car(2).IsOwned);
		Assert.Equal("Buy for:", Shown("BottomBar/Price/Label"));
		Assert.Equal("300", Shown("BottomBar/Price/Amount"));
	}

	[Fact]
	public void AFailedSpendChangesNothingAndOffersTheMatchingPack()
	{
		// The purchase log is static and outlives a test, so it is cleared first.
		BillingAndroid.purchaseRequests.Clear();
		OpenGarage(100);
		OpenCar(1);
		Tap("Buy");
		Assert.True(Shows("Get more gold now?"));
		Tap("Confirm");
		// 100 gold is short of the 150 price; confirming requests the gold pack and changes
		// neither the car nor the balance.
		Assert.Equal(new[] { "GoldPack3" }, BillingAndroid.purchaseRequests);
		Assert.False(Car(1).IsOwned);
		Assert.Equal(100, PlayerData.Gold);
		BillingAndroid.purchaseRequests.Clear();

		// The balance drops while the repair popup is open: confirming then starts nothing.
		Car(0).RemainingPlayerHitpoints = 95;
		Tap("PrevCar");
		Tap("Repair");
		PlayerData.TrySpendingResources(90, 0);
		Tap("Confirm");
		Assert.Equal(10, PlayerData.Gold);
		Assert.False(Car(0).HasRepairDelay());
		Assert.Equal(95, Car(0).RemainingPlayerHitpoints);
	}

	[Fact]
	public void ResprayCyclesTheColourAndAnOwnedCarKeepsItAfterARestart()
	{
		OpenGarage();
		OpenCar(0);
		// The menu car's first coloured material shows the paint; one Respray turns red to blue.
		Material paint = Find("Car1").GetComponent<MenuCar>().materialsWithColor[0];
		Assert.Equal(new Color(1, 0, 0, 1), paint.color);
		Tap("Respray");
		Assert.Equal(new Color(0, 0, 1, 1), paint.color);

		Restart();
		OpenGarage();
		OpenCar(0);
		Assert.Equal(new Color(0, 0, 1, 1), Find("Car1").GetComponent<MenuCar>().materialsWithColor[0].color);

		// A saved colour past the end of a shorter list loads as its last colour.
		string[] fields = Car(0).GetSaveString().Split(';');
		fields[8] = "5";
		PlayerPrefs.SetString(Car(0).saveKey, string.Join(";", fields));
		PlayerPrefs.Save();
		Restart();
		OpenGarage();
		OpenCar(0);
		Assert.Equal(new Color(0, 0, 1, 1), Find("Car1").GetComponent<MenuCar>().materialsWithColor[0].color);
	}

	[Fact]
	public void RepairChargesGoldAndWhenTheTimerEndsHpIsFull()
	{
		OpenGarage(1000);
		// 50 of 100 HP is half missing.
		Car(0).RemainingPlayerHitpoints = 50;
		OpenCar(0);
		// Half the HP missing: half of 1500 gold and of 10 minutes.
		Assert.Equal("Repair for:", Shown("BottomBar/Price/Label"));
		Assert.Equal("750", Shown("BottomBar/Price/Amount"));
		Assert.Equal("5:00", Shown("BottomBar/Price/Time"));

		Tap("Repair");
		Tap("Confirm");
		// 1000 - 750 = 250.
		Assert.Equal(250, PlayerData.Gold);
		EngineHost.Wait(2);
		// Two seconds into the 5:00 timer the label reads 4:5x.
		Assert.StartsWith("Repairing: 4:5", Shown("Lock/Time"));
		Assert.Equal("Skip repair:", Shown("BottomBar/Price/Label"));

		// With the repair's end moved into the past, the pane finishes it on a refresh and charges
		// nothing more.
		Car(0).Load(RunOut(Car(0)));
		EngineHost.Wait(300);
		Assert.Equal("100/100", Shown("Left/Hp"));
		Assert.Null(EngineHost.Find(Details + "Lock/Time"));
		Assert.Equal(250, PlayerData.Gold);
	}

	[Fact]
	public void SkippingChargesTheSkipPrice()
	{
		OpenGarage(1000);
		Car(0).RemainingPlayerHitpoints = 50;
		OpenCar(0);
		Tap("Repair");
		Tap("Confirm");
		// A running repair is skipped for 3 VIP: 10 - 3 = 7.
		Assert.Equal("3", Shown("BottomBar/Price/Amount"));
		Tap("Skip");
		Tap("Confirm");
		Assert.Equal(7, PlayerData.Vip);
		Assert.Equal("100/100", Shown("Left/Hp"));

		// Half a VIP per minute of the 1 minute wait, rounded up.
		Tap("Upgrades");
		Tap("UpgradeSpeed");
		Tap("Confirm");
		Tap("UpgradeSpeed");
		Assert.Equal("1", Text("PopupSpend(Clone)/Price1"));
		Tap("Confirm");
		Assert.Equal(6, PlayerData.Vip);
		Assert.Equal("170", Shown("UpgradeWindow/Speed/Current"));
		// 250 left after the repair, less the 100 gold upgrade, is 150; the skip takes VIP 7 to 6.
		Assert.Equal(150, PlayerData.Gold);
	}

	[Fact]
	public void ARepairThatRanOutWhileClosedIsFinishedOnLoad()
	{
		OpenGarage(1000);
		Car(0).RemainingPlayerHitpoints = 50;
		OpenCar(0);
		Tap("Repair");
		Tap("Confirm");
		LetTimersRunOutWhileClosed(Car(0));

		Restart();
		Menu();
		Assert.False(Car(0).HasRepairDelay());
		Assert.Equal(100, Car(0).RemainingPlayerHitpoints);
	}

	[Fact]
	public void UpgradingSpendsGoldAndWhenTheTimerEndsTheLevelRises()
	{
		OpenGarage(1000);
		// The car starts below full HP so the later hit point upgrade is seen to fill it.
		Car(0).RemainingPlayerHitpoints = 90;
		OpenCar(0);
		Tap("Upgrades");
		string speed = "UpgradeWindow/Speed/";
		Assert.Equal("160", Shown(speed + "Current"));
		Assert.Equal("0/1", Shown(speed + "Next"));
		Assert.Equal("+5", Shown(speed + "Power"));
		Assert.Equal("100", Shown(speed + "Price"));
		Assert.Equal("01:00", Shown(speed + "Time"));
		Assert.Equal("INSTANT", Shown("UpgradeWindow/Accel/Time"));

		Tap("UpgradeSpeed");
		Tap("Confirm");
		Assert.Equal(900, PlayerData.Gold);
		// Once the upgrade is running its price turns into the 1 VIP skip price.
		Assert.Equal("1", Shown(speed + "Price"));
		EngineHost.Wait(2);
		Assert.StartsWith("00:5", Shown(speed + "Time"));

		Car(0).Load(RunOut(Car(0)));
		// The timers are already past, so the pane applies the upgrade: speed goes from 160 to
		// 170, its last level.
		EngineHost.Wait(60);
		Assert.Equal("170", Shown(speed + "Current"));
		Assert.Equal("Max", Shown(speed + "Next"));
		Assert.Equal("MAX", Shown(speed + "Power"));

		// The hit point upgrade has no wait and fills HP up to the new maximum.
		Tap("UpgradeHp");
		Tap("Confirm");
		Assert.Equal("120/120", Shown("UpgradeWindow/Hp/Current"));
		Tap("CloseUpgrades");
		Assert.Equal("110", Shown("Left/Power"));
		Assert.Equal("120/120", Shown("Left/Hp"));
	}

	[Fact]
	public void AnUpgradeFinishedWhileAwayIsAppliedOnce()
	{
		OpenGarage(1000);
		OpenCar(0);
		Tap("Upgrades");
		Tap("UpgradeSpeed");
		Tap("Confirm");
		LetTimersRunOutWhileClosed(Car(0));

		// Two reloads of the same save: the second must not raise the level, the power or the
		// spend again.
		for(int run = 0; run < 2; run++)
		{
			Restart();
			OpenGarage();
			Assert.Equal(1, Car(0).dtData.maxSpeed.currLevel);
			Assert.False(Car(0).HasUpgradeDelay());
			Assert.Equal("105", MenuControl.instance.garagePane.carDisplays[0].powerDisplay.text);
			Assert.Equal(900, PlayerData.Gold);
		}
	}
}
