using UnityEngine;

/// <summary>
/// The video offer shown between menu screens: held off while a race loads, in the achievements
/// pane and in the shop; played when allowed and the ad network has a video ready.
/// </summary>
public static class InstantVideo
{
	static bool canShowPromo;
	static bool inShop;

	public static void CanShowPromo(bool canShow)
	{
		canShowPromo = canShow;
		if (canShowPromo && !inShop && MoPubUniversal.IsVideoInterstitialReady(AdManager._videoAdUnitId))
			MoPubUniversal.ShowVideoInterstitial(AdManager._videoAdUnitId);
	}

	public static void SetInShop(bool isInShop)
	{
		inShop = isInShop;
	}
}
