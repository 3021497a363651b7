/*
 * Shows the store rating prompt once per session, and only after a launch countdown kept in
 * PlayerPrefs has reached zero and the device has network.
 */
using UnityEngine;

public static class RatingManager
{
    private const string prefsKey = "Rate";

    public static bool hasPlayedAGame = false;
    static bool hasLaunchedEnoughTimes = false;

    public static bool hasRatedThisSession = false;

    static string shopType = "AND";
    static string samsungProductID = string.Empty;
    static string manualMarketLink = string.Empty;

    public static void Init()
    {
        InitPlugin();

        int rateCounter = PlayerPrefs.GetInt(prefsKey, 0);
        // A stored 3 is lowered to 2, 1 and 0 over three launches, and the fourth launch finds 0
        // and becomes eligible.
        if(rateCounter <= 0)
        {
            hasLaunchedEnoughTimes = true;
        }
        else
        {
            rateCounter--;
        }
        PlayerPrefs.SetInt(prefsKey, rateCounter);
    }

    // returns true if Rate pop up is shown
    public static bool TryShowing()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            if(hasLaunchedEnoughTimes && !hasRatedThisSession)
            {
                hasRatedThisSession = true; // rate now if enabled, once per session
                // The session flag and stored 0 are written before Show, so they hold whatever the
                // prompt returns.
                PlayerPrefs.SetInt(prefsKey, 0);
				return Show();
            }
            return false;
        }
        return false;
    }

    static void InitPlugin()
    {
		
    }

    public static bool Show()
    {
        bool res = false;

        // A manual market link, when set, takes the place of the shop type and product id.
        if(string.IsNullOrEmpty(manualMarketLink))
        {
            res = RatingAndroid.Show(shopType, samsungProductID);
        }
        else
        {
            res = RatingAndroid.ShowWithManualLink(manualMarketLink);
        }

        return res;
    }
}
