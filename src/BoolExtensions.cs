public static class BoolExtensions
{
	/// <summary>
	/// 1 or 0, as the save strings store flags; Helper.ParseStringToBoolArray reads them back.
	/// </summary>
	public static int ToBit(this bool value)
	{
		return value ? 1 : 0;
	}

	public static string ToYesNoString(this bool value)
	{
		return value ? "Yes" : "No";
	}
}
