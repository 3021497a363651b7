using System;
using UnityEngine;
using EventExtensions;

/// <summary>
/// The in-app store over the billing plug-in: prices, purchase requests, and crediting what the
/// store answers as paid (each paid answer once).
/// </summary>
public static class StoreManager
{
	public static event Action<StoreItemID, int> ItemPurchasedEvent;
	// The billing plug-in is ready from the start, so this is never raised here.
	public static event EventDelegate Initd;

	public static string GetPriceStringFor(StoreItemID itemID)
	{
		return BillingAndroid.GetPrice(itemID.ToString());
	}

	public static void PurchaseItem(StoreItemID itemID)
	{
		BillingAndroid.Purchase(itemID.ToString(), (productId, paid) => {
			if (paid)
				Credit(itemID);
		});
	}

	static void Credit(StoreItemID itemID)
	{
		int gold = 0, vip = 0;
		// Each promo pack is its own product, so no shop pack is taken for one.
		PromoPackData promoPack = Array.Find(DataManager.Instance.promoPackManager.packs, pack => pack.iapId == itemID);
		if (promoPack != null)
		{
			gold = promoPack.cashAmount;
			vip = promoPack.vipAmount;
		}
		else
		{
			// The amounts the shop pane shows for each pack.
			switch (itemID)
			{
			case StoreItemID.GoldPack1: gold = 30000; break;
			case StoreItemID.GoldPack2: gold = 240000; break;
			case StoreItemID.GoldPack3: gold = 1400000; break;
			case StoreItemID.VipPack1: vip = 10; break;
			case StoreItemID.VipPack2: vip = 250; break;
			case StoreItemID.VipPack3: vip = 1000; break;
			default: return;
			}
		}
		if (gold > 0)
			PlayerData.AddGold(gold);
		if (vip > 0)
			PlayerData.AddVip(vip);
		// The promo pack's car comes with it; buying the car ends the promo.
		if (promoPack != null)
			DataManager.Instance.carDataManager.FindCarByModel(promoPack.carModel).Buy();
		PlayerData.SetPremium();
		if (ItemPurchasedEvent != null)
			ItemPurchasedEvent(itemID, gold > 0 ? gold : vip);
	}
}
