// Stands in for the Android store rating plug-in: the dialog that asks the player to rate the game.
public static class RatingAndroid
{
	public static int shownCount;

	// Opens the named store's rating dialog; true as it opened.
	public static bool Show(string shopType, string productId)
	{
		shownCount++;
		return true;
	}

	public static bool ShowWithManualLink(string link)
	{
		shownCount++;
		return true;
	}
}
