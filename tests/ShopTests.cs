using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The shop's packs through the store stand-in, and the timed promo pack.</summary>
public class ShopTests : GameTest
{
	static void OpenShop()
	{
		BillingAndroid.purchaseRequests.Clear();
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1);
		Tap("Menu/PaneMain/PlayBar/Shop");
		EngineHost.Wait(1);
	}

	// Sessions, games and balance at the promo requirements once the menu counts this session.
	static void MeetPromoRequirements(int gameBalance = 1)
	{
		PlayerPrefs.SetInt("SessionCount", 1);
		PlayerPrefs.SetInt("GameCount", 2);
		PlayerPrefs.SetInt("GameBalance", gameBalance);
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
		Assert.Equal(10, PlayerData.Vip);
		Assert.Null(EngineHost.Find("Menu/Purchased"));
	}

	[Fact]
	public void APaidAnswerCreditsThePackOnceSavesItAndShowsIt()
	{
		OpenShop();
		BillingAndroid.AnswerNextPurchasePaid();
		Tap("Menu/PaneShop/Anchor/VipPack2");

		Assert.Equal(260, PlayerData.Vip);
		Assert.Equal("250", Text("Menu/Purchased/Amount"));
		Assert.Equal("Medium VIP Pack", Text("Menu/Purchased/Name"));

		Tap("Menu/Purchased/PurchasedOk");
		Tap("Menu/PaneShop/Anchor/VipPack2");
		Assert.Equal(260, PlayerData.Vip);
		Assert.Null(EngineHost.Find("Menu/Purchased"));

		Restart();
		EngineHost.LoadScene("Menu");
		Assert.Equal("260", Text("Menu/InfoBar/Vip"));
	}

	[Fact]
	public void OfflineAPackAsksForAConnection()
	{
		OpenShop();
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("Menu/PaneShop/Anchor/GoldPack1");

		Assert.True(Shows("connected"));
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
		BillingAndroid.purchaseRequests.Clear();
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1);
		Tap("Menu/PaneMain/PlayBar/Garage");
		Tap("Sprinter");
		Tap("Menu/PaneCarDetails/BottomBar/Buttons/Buy");
		Assert.True(Shows("Get more gold now?"));

		BillingAndroid.AnswerNextPurchasePaid();
		Tap("PopupInsufficientFunds(Clone)/Confirm");

		Assert.Equal(new[] { "GoldPack3" }, BillingAndroid.purchaseRequests);
		Assert.Equal(1400000, PlayerData.Gold);
		Assert.Equal("Biggest Gold Pack", Text("Menu/Purchased/Name"));
	}

	[Fact]
	public void ThePromoShowsItsCarsOfferAndIsKeptAcrossRestarts()
	{
		BillingAndroid.purchaseRequests.Clear();
		MeetPromoRequirements();
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1);
		Assert.Equal("500", Text("Menu/PaneMain/Promo/Gold"));
		Assert.Equal("20", Text("Menu/PaneMain/Promo/Vip"));
		Assert.StartsWith("23:59:", Text("Menu/PaneMain/Promo/Time"));

		Tap("Menu/PaneMain/Promo/SpecialPack");
		EngineHost.Wait(1);
		Assert.Equal("Phantom", Text("Menu/PaneCarDetails/Left/CarName"));
		Assert.Equal(" + 500", Text("Menu/PaneCarDetails/SpecialOffer/Gold"));
		Assert.Null(EngineHost.Find("Menu/PaneCarDetails/Arrows/NextCar"));

		// Answered unpaid: nothing credited, the offer runs on.
		Tap("Menu/PaneCarDetails/SpecialOffer/BuyPromo");
		Assert.Equal(new[] { "PromoPack1" }, BillingAndroid.purchaseRequests);
		Assert.Equal(0, PlayerData.Gold);
		Assert.False(DataManager.Instance.carDataManager.FindCarByModel(CarModel.Car4).isOwned);

		EngineHost.Quit();
		Restart();
		EngineHost.LoadScene("Menu");
		Assert.Equal("500", Text("Menu/PaneMain/Promo/Gold"));
	}

	[Fact]
	public void APaidPromoCreditsItsGoldVipAndCarOnceAndEnds()
	{
		MeetPromoRequirements();
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1);
		Tap("Menu/PaneMain/Promo/SpecialPack");
		EngineHost.Wait(1);
		BillingAndroid.AnswerNextPurchasePaid();
		Tap("Menu/PaneCarDetails/SpecialOffer/BuyPromo");
		BillingAndroid.purchaseRequests.Clear();

		Assert.Equal(500, PlayerData.Gold);
		Assert.Equal(30, PlayerData.Vip);
		Assert.True(DataManager.Instance.carDataManager.FindCarByModel(CarModel.Car4).isOwned);
		Assert.False(Promo.IsPromoOngoing);
		Assert.Null(EngineHost.Find("Menu/Purchased"));
	}

	[Fact]
	public void ThePromoWaitsForItsRequirementsAndTheRaceAndSkipsAnOwnedCar()
	{
		MeetPromoRequirements(0);
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1);
		Assert.Null(EngineHost.Find("Menu/PaneMain/Promo"));
		Assert.False(Promo.IsPromoOngoing);

		// Phantom owned, and Titan's pack needs race 3, not reached yet.
		DataManager.Instance.carDataManager.FindCarByModel(CarModel.Car4).Buy();
		Core.Global.AddGameBalance();
		Assert.False(Promo.IsPromoOngoing);

		DataManager.Instance.chapterDataManager.chapters[0].gameModes[0].maps[2].isUnlocked = true;
		Assert.True(Promo.IsPromoOngoing);
		Assert.Equal(CarModel.Car5, Promo.CurrentPack.carModel);
	}

	[Fact]
	public void ThePromoCountsDownAndEndsAtItsTime()
	{
		MeetPromoRequirements();
		EngineHost.LoadScene("Menu");
		PlayerPrefs.SetString("PromoPackEnd", DateTime.Now.AddSeconds(2.5).Ticks.ToString());
		EngineHost.Quit();
		Restart();
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1);
		string before = Text("Menu/PaneMain/Promo/Time");

		Thread.Sleep(1000);
		EngineHost.Wait(1);
		Assert.NotEqual(before, Text("Menu/PaneMain/Promo/Time"));

		Thread.Sleep(2000);
		EngineHost.Wait(1);
		Assert.Null(EngineHost.Find("Menu/PaneMain/Promo"));
		Assert.False(Promo.IsPromoOngoing);
	}
}
