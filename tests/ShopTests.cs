/*
 * Taps through the shop, garage and promo screens, with BillingAndroid recording the pack ids that
 * are requested and answering them unpaid unless AnswerNextPurchasePaid is called first. The
 * checks read PlayerData currencies, the Purchased popup, car ownership and the PromoPackManager
 * state. Several tests write PlayerPrefs keys and restart, so the saved profile and the promo end
 * time are read back as in a later session.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The shop's packs through the store stand-in, and the timed promo pack.</summary>
public class ShopTests : GameTest
{
	static void OpenMenu()
	{
		// purchaseRequests is static, so it is emptied here so that each test sees only its own
		// requests.
		BillingAndroid.purchaseRequests.Clear();
		Menu();
	}

	static void OpenShop()
	{
		OpenMenu();
		Go("Menu/PaneMain/PlayBar/Shop");
	}

	static MapData Race(int index)
	{
		return DataManager.Instance.chapterDataManager.chapters[0].gameModes[0].maps[index];
	}

	// Earlier sessions: sessions, games and balance at the promo requirements (with this one),
	// and the career at its second race.
	void MeetPromoRequirements()
	{
		PlayerPrefs.SetInt("SessionCount", 1);
		PlayerPrefs.SetInt("GameCount", 2);
		PlayerPrefs.SetInt("GameBalance", 1);
		EngineHost.LoadScene("Menu");
		// Race(1) is the second map of the first Ch1 mode; unlocking it puts the career at its
		// second race.
		Race(1).Unlock();
		// Quit and Restart end this session, so the next menu opens as a later one with these
		// values saved.
		EngineHost.Quit();
		Restart();
		OpenMenu();
	}

	static PromoPackManager Promo { get { return DataManager.Instance.promoPackManager; } }

	[Fact]
	public void TheShopShowsStorePricesAndAnUnpaidAnswerChangesNothing()
	{
		OpenShop();
		Assert.Equal("FREE", Text("Menu/PaneShop/Anchor/GoldPackFree"));
		Assert.Equal("$4.99", Text("Menu/PaneShop/Anchor/GoldPack2"));
		Assert.Equal("$29.99", Text("Menu/PaneShop/Anchor/VipPack3"));

		Tap("Menu/PaneShop/Anchor/GoldPack2");

		Assert.Equal(new[] { "GoldPack2" }, BillingAndroid.purchaseRequests);
		Assert.Equal(0, PlayerData.Gold);
		// The unpaid answer changes nothing, leaving the starting 10 VIP and 0 gold, and no
		// Purchased popup is shown.
		Assert.Equal(10, PlayerData.Vip);
		Assert.Null(EngineHost.Find("Menu/Purchased"));
	}

	[Fact]
	public void APaidAnswerCreditsThePackOnceSavesItAndShowsIt()
	{
		OpenShop();
		BillingAndroid.AnswerNextPurchasePaid();
		Tap("Menu/PaneShop/Anchor/VipPack2");

		// The medium VIP pack adds 250 to the starting 10, giving 260.
		Assert.Equal(260, PlayerData.Vip);
		Assert.Equal("250", Text("Menu/Purchased/Amount"));
		Assert.Equal("Medium VIP Pack", Text("Menu/Purchased/Name"));

		Tap("Menu/Purchased/PurchasedOk");
		Tap("Menu/PaneShop/Anchor/VipPack2");
		// The second tap is answered unpaid, so VIP stays at 260 and no popup opens.
		Assert.Equal(260, PlayerData.Vip);
		Assert.Null(EngineHost.Find("Menu/Purchased"));

		Restart();
		OpenMenu();
		// The credited VIP was saved and is shown after a restart.
		Assert.Equal("260", Text("Menu/InfoBar/Vip"));
	}

	[Fact]
	public void OfflineAPackAsksForAConnection()
	{
		OpenShop();
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("Menu/PaneShop/Anchor/GoldPack1");

		Assert.True(Shows("connected"));
		// With no connection, no purchase request is sent to the store.
		Assert.Empty(BillingAndroid.purchaseRequests);
	}

	[Fact]
	public void TheFreePackWithNoVideoShowsTheNoGiftPopup()
	{
		OpenShop();
		Tap("Menu/PaneShop/Anchor/GoldPackFree");

		Assert.True(Shows("gift for you"));
		Assert.Empty(BillingAndroid.purchaseRequests);
		Assert.Equal(0, PlayerData.Gold);
	}

	[Fact]
	public void TheInsufficientFundsPopupBuysItsPackThroughTheStore()
	{
		OpenMenu();
		Go("Menu/PaneMain/PlayBar/Garage");
		Go("Sprinter");
		Go("Menu/PaneCarDetails/BottomBar/Buttons/Buy");
		// Sprinter costs more gold than the profile holds, so buying it opens the insufficient
		// funds popup.
		Assert.True(Shows("Get more gold now?"));

		BillingAndroid.AnswerNextPurchasePaid();
		Tap("PopupInsufficientFunds(Clone)/Confirm");

		Assert.Equal(new[] { "GoldPack3" }, BillingAndroid.purchaseRequests);
		// Confirming requests the biggest gold pack, which credits 1,400,000 gold to an empty
		// balance.
		Assert.Equal(1400000, PlayerData.Gold);
		Assert.Equal("Biggest Gold Pack", Text("Menu/Purchased/Name"));
	}

	[Fact]
	public void ThePromoShowsItsCarsOfferAndIsKeptAcrossRestarts()
	{
		MeetPromoRequirements();
		Assert.Equal("500", Text("Menu/PaneMain/Promo/Gold"));
		Assert.Equal("20", Text("Menu/PaneMain/Promo/Vip"));
		// A new offer shows a full 24 hours, or just under if a second passes before the read.
		Assert.Matches("^(24:00:00|23:59:[0-5][0-9])$", Text("Menu/PaneMain/Promo/Time"));

		Go("Menu/PaneMain/Promo/SpecialPack");
		Assert.Equal("Phantom", Text("Menu/PaneCarDetails/Left/CarName"));
		Assert.Equal(" + 500", Text("Menu/PaneCarDetails/SpecialOffer/Gold"));
		// The promo's car details show only its own car, with no arrow to the next one.
		Assert.Null(EngineHost.Find("Menu/PaneCarDetails/Arrows/NextCar"));

		// Answered unpaid: nothing credited, the offer runs on.
		Tap("Menu/PaneCarDetails/SpecialOffer/BuyPromo");
		Assert.Equal(new[] { "PromoPack1" }, BillingAndroid.purchaseRequests);
		Assert.Equal(0, PlayerData.Gold);
		Assert.False(DataManager.Instance.carDataManager.FindCarByModel(CarModel.Car4).isOwned);

		EngineHost.Quit();
		Restart();
		OpenMenu();
		// The offer is still on after a restart.
		Assert.Equal("500", Text("Menu/PaneMain/Promo/Gold"));
	}

	[Fact]
	public void APaidPromoCreditsItsGoldVipAndCarOnceAndEnds()
	{
		MeetPromoRequirements();
		Go("Menu/PaneMain/Promo/SpecialPack");
		BillingAndroid.AnswerNextPurchasePaid();
		Tap("Menu/PaneCarDetails/SpecialOffer/BuyPromo");
		BillingAndroid.purchaseRequests.Clear();

		Assert.Equal(500, PlayerData.Gold);
		// The paid promo adds 500 gold and 20 VIP (10 + 20 = 30), gives Phantom, and ends the
		// offer.
		Assert.Equal(30, PlayerData.Vip);
		Assert.True(DataManager.Instance.carDataManager.FindCarByModel(CarModel.Car4).isOwned);
		Assert.False(Promo.IsPromoOngoing);
		Assert.Null(EngineHost.Find("Menu/Purchased"));
	}

	[Fact]
	public void ThePromoWaitsForItsRequirementsAndRaceAndSkipsAnOwnedCar()
	{
		PlayerPrefs.SetInt("SessionCount", 1);
		PlayerPrefs.SetInt("GameCount", 2);
		OpenMenu();
		// Sessions and games are met, but without the game balance no promo appears.
		Assert.Null(EngineHost.Find("Menu/PaneMain/Promo"));

		// Balance met, but the career is at its first race.
		Core.Global.AddGameBalance();
		Assert.False(Promo.IsPromoOngoing);

		// Second race reached with Phantom owned; Titan's pack needs the third.
		DataManager.Instance.carDataManager.FindCarByModel(CarModel.Car4).Buy();
		Race(1).Unlock();
		Assert.False(Promo.IsPromoOngoing);

		Race(2).Unlock();
		Assert.True(Promo.IsPromoOngoing);
		// With Phantom owned, its pack is skipped, and Titan's pack starts once the third race is
		// unlocked.
		Assert.Equal(CarModel.Car5, Promo.CurrentPack.carModel);
	}

	[Fact]
	public void ThePromoCountsDownAndEndsAtItsTime()
	{
		MeetPromoRequirements();
		// The second pack qualifies too.
		Race(2).Unlock();
		DateTime end = DateTime.Now.AddSeconds(5);
		// Saves the end time, 5 s ahead, as ticks under PromoPackEnd, and the restart below makes
		// the menu read it.
		PlayerPrefs.SetString("PromoPackEnd", end.Ticks.ToString());
		EngineHost.Quit();
		Restart();
		OpenMenu();
		string before = Text("Menu/PaneMain/Promo/Time");

		// The promo time follows the wall clock, so real time is slept before each simulated wait.
		Thread.Sleep(1000);
		EngineHost.Wait(1);
		Assert.NotEqual(before, Text("Menu/PaneMain/Promo/Time"));

		// Sleeps until the saved end time, clamped at 0 in case it has already passed.
		Thread.Sleep(Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds));
		EngineHost.Wait(1);
		// The read that ended it hid it; the next pack starts on a later read.
		Assert.Null(EngineHost.Find("Menu/PaneMain/Promo"));
		Assert.True(Promo.IsPromoOngoing);
		Assert.Equal(CarModel.Car5, Promo.CurrentPack.carModel);
	}
}
