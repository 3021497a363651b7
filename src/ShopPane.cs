/*
 * Runs the shop pane: it slides the pane in and out, disables interstitial ads while the pane is
 * open, fills price labels, and turns item clicks into store purchases or a rewarded video. A
 * purchase-complete event from StoreManager then opens purchasedWindow with the amount bought. The
 * handlers subscribed in Init are removed in WillDestroy.
 */
using UnityEngine;

public class ShopPane : Pane
{
	public ShopDisplay[] displays;

	private string[] priceStrings;

	public ShopPurchasedWindow purchasedWindow;

	public GameObject animationAnchor;

	public override void Init()
	{
		base.Init();
		// Prices are filled now and again when the store raises Initd, so labels update once store
		// data arrives.
		StoreManager.ItemPurchasedEvent += ItemPurchased;
		UpdatePrices();
		StoreManager.Initd += StoreInitialized;
	}

	private void StoreInitialized()
	{
		UpdatePrices();
	}

	public void SetPrices(string[] prices)
	{
		priceStrings = prices;
	}

	public override void Show()
	{
		WillShow();
		MoPubLib.iTween.Stop(animationAnchor);
		// The pane starts two units below and slides up to zero over 0.5s, and ShowFinished is
		// scheduled to match that duration.
		animationAnchor.transform.SetLocalPositionY(-2f);
		MoPubLib.iTween.MoveTo(animationAnchor, MoPubLib.iTween.Hash("y", 0f, "time", 0.5f));
		this.Reinvoke(ShowFinished, 0.5f);
	}

	public override void Hide()
	{
		WillHide();
		MoPubLib.iTween.Stop(animationAnchor);
		MoPubLib.iTween.MoveTo(animationAnchor, MoPubLib.iTween.Hash("y", -2f, "time", 0.5f));
		// HideFinished runs after 0.25s, halfway through the 0.5s slide down.
		this.Reinvoke(HideFinished, 0.25f);
	}

	protected override void ShowFinished()
	{
		base.ShowFinished();
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		PlayerInfoBar.instance.IsShopAllowed = true;
	}

	protected override void WillShow()
	{
		base.WillShow();
		InstantVideo.SetInShop(true);
		// WillHide turns interstitials back on and clears the in-shop flag.
		MoPubUniversal.canShowInterstitial = false;
		PlayerInfoBar.instance.IsShopAllowed = false;
		GameObject shopPane = GameObject.Find("PaneShop").gameObject;
		if (shopPane == null)
		{
			return;
		}
		GameObject anchor = shopPane.transform.Find("Anchor").gameObject;
		if (anchor == null)
		{
			return;
		}
		// Hides ShopItem1, and then ShopItem4, or ShopItem4_i7 on iOS 7 or older.
		GameObject shopItem = anchor.transform.Find("ShopItem1").gameObject;
		if (shopItem != null)
		{
			shopItem.SetActive(false);
			string id = "ShopItem4";
			if (Util.GetIos7orOlder())
			{
				id = "ShopItem4_i7";
			}
			shopItem = anchor.transform.Find(id).gameObject;
			if (shopItem != null)
			{
				shopItem.SetActive(false);
			}
		}
	}

	protected override void WillHide()
	{
		base.WillHide();
		MoPubUniversal.canShowInterstitial = true;
		InstantVideo.SetInShop(false);
	}

	public override void Refresh()
	{
		// Prices come from SetPrices, in the same order as displays.
		if (priceStrings == null || priceStrings.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < displays.Length; i++)
		{
			ShopDisplay shopDisplay = displays[i];
			shopDisplay.SetPrice(priceStrings[i]);
		}
	}

	public void ItemClicked(StoreItemID itemID)
	{
		// The free pack is earned by watching a video ad, which needs a ready ad rather than a
		// store purchase.
		if (itemID == StoreItemID.GoldPackFree)
		{
			if (MoPubUniversal.IsVideoInterstitialReady(AdManager._videoAdUnitId))
			{
				MoPubUniversal.ShowVideoInterstitial(AdManager._videoAdUnitId);
			}
			else
			{
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Video", "Unfortunately, we don't have\nan gift for you at the moment");
			}
		}
		else if (!Device.IsConnected())
		{
			PopupManager.CreatePopup(PopupType.Confirm, null, null, "Problem", "You need to be connected\nto the Internet!");
		}
		else
		{
			StoreManager.PurchaseItem(itemID);
		}
	}

	public void ItemPurchased(StoreItemID itemID, int actualValue)
	{
		switch (itemID)
		{
		case StoreItemID.VipPack1:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 10, "Small VIP Pack");
			break;
		case StoreItemID.VipPack2:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 250, "Medium VIP Pack");
			break;
		case StoreItemID.VipPack3:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 1000, "Big VIP Pack");
			break;
		case StoreItemID.GoldPack1:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 30000, "Gold Pack");
			break;
		case StoreItemID.GoldPack2:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 240000, "Bigger Gold Pack");
			break;
		case StoreItemID.GoldPack3:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 1400000, "Biggest Gold Pack");
			break;
		case StoreItemID.GoldPackFree:
			// The free pack shows the amount reported by the event, while every paid pack shows a
			// fixed amount.
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, actualValue, "Free VIP Pack");
			break;
		}
	}

	private void UpdatePrices()
	{
		// The loop starts at index 1, so display 0 is never priced here.
		for (int i = 1; i < displays.Length; i++)
		{
			ShopDisplay shopDisplay = displays[i];
			shopDisplay.SetPrice(StoreManager.GetPriceStringFor(shopDisplay.type));
		}
	}

	public override bool CanHide()
	{
		// The pane can't close while the purchase window is open.
		return !purchasedWindow.IsActive();
	}

	public override void PrepareToHide()
	{
	}

	public override void WillDestroy()
	{
		base.WillDestroy();
		StoreManager.ItemPurchasedEvent -= ItemPurchased;
		StoreManager.Initd -= StoreInitialized;
	}
}
