// Stands in for the MoPub ad network plug-in: a network that never has an ad loaded. In the global
// namespace, where the game's scripts call it unqualified.
using System;

public static class MoPubUniversal
{
	// The game clears this while an interstitial must not appear (in the shop).
	public static bool canShowInterstitial = true;

	public static bool IsInterstitialReady(string adUnitId)
	{
		return false;
	}

	// With no ad loaded nothing shows, so the ad counts as closed at once.
	public static void ShowInterstitial(string adUnitId, Action closed)
	{
		closed();
	}

	public static bool IsVideoInterstitialReady(string adUnitId)
	{
		return false;
	}

	// With no video loaded nothing plays and no reward follows.
	public static void ShowVideoInterstitial(string adUnitId)
	{
	}
}
