using UnityEngine;
using EventExtensions;

/// <summary>
/// Interstitial and video ads through the ad network; an interstitial may be shown after a race
/// when one is ready and the shop does not block it.
/// </summary>
public class AdManager : MonoBehaviour
{
	public const string _interstitialAdUnitId = "Interstitial";
	public const string _videoAdUnitId = "RewardedVideo";

	public static AdManager instance;

	// Counted by the results pane, which offers an interstitial every second time.
	public static int gameCount;

	public static event EventDelegate OnAdClosed;

	public bool backFromRater;

	void Awake()
	{
		instance = this;
	}

	public static bool IsAnyInterstitialReady()
	{
		return MoPubUniversal.canShowInterstitial && MoPubUniversal.IsInterstitialReady(_interstitialAdUnitId);
	}

	/// <summary>
	/// Shows the ready interstitial on the way back from a race; OnAdClosed fires when it closes.
	/// </summary>
	public static void CameBackFromGame()
	{
		MoPubUniversal.ShowInterstitial(_interstitialAdUnitId, () => OnAdClosed.Fire());
	}
}
