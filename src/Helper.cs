using System.Collections.Generic;
using System.Globalization;

public static class Helper
{
	/// <summary>
	/// Culture-independent number format: "n0" gives 12500 as "12,500".
	/// </summary>
	public static readonly NumberFormatInfo numberFormatter = NumberFormatInfo.InvariantInfo;

	/// <summary>
	/// A part that is not a number throws.
	/// </summary>
	public static int[] ParseStringToIntArray(string data, char separator)
	{
		string[] parts = data.Split(separator);
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = int.Parse(parts[i]);
		}
		return values;
	}

	/// <summary>
	/// One flag a character, as BoolExtensions.ToBit writes them: "101" gives true, false, true.
	/// </summary>
	public static bool[] ParseStringToBoolArray(this string bits)
	{
		bool[] values = new bool[bits.Length];
		for (int i = 0; i < bits.Length; i++)
		{
			values[i] = bits[i] == '1';
		}
		return values;
	}

	/// <summary>
	/// "m:ss" under an hour, "h:mm:ss" from an hour on: 65 gives "1:05", 3725 gives "1:02:05".
	/// </summary>
	public static string SecondsToTimeString(int seconds)
	{
		int hours = seconds / 3600;
		int minutes = seconds / 60 % 60;
		if (hours > 0)
			return string.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds % 60);
		return string.Format("{0}:{1:00}", minutes, seconds % 60);
	}

	/// <summary>
	/// 1 gives "1st", 2 "2nd", 3 "3rd", 4 "4th", 11 to 13 "11th" to "13th", 21 "21st".
	/// </summary>
	public static string IntToOrdinal(int number)
	{
		int lastTwo = number % 100;
		int last = number % 10;
		string suffix = "th";
		if (lastTwo < 11 || lastTwo > 13)
		{
			if (last == 1)
				suffix = "st";
			else if (last == 2)
				suffix = "nd";
			else if (last == 3)
				suffix = "rd";
		}
		return number + suffix;
	}

	/// <summary>
	/// count numbers from start up: (0, 3) gives 0, 1, 2.
	/// </summary>
	public static List<int> GetOrderedIntList(int start, int count)
	{
		List<int> list = new List<int>(count);
		for (int i = 0; i < count; i++)
		{
			list.Add(start + i);
		}
		return list;
	}

	/// <summary>
	/// Where value lies between min and max, clamped to 0..1.
	/// </summary>
	public static float ProgressWithinBounds(float value, float min, float max)
	{
		return UnityEngine.Mathf.Clamp01((value - min) / (max - min));
	}
}
