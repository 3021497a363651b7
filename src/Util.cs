using UnityEngine;

public static class Util
{
	/// <summary>
	/// True only on an iOS device with iOS 7 or older.
	/// </summary>
	public static bool GetIos7orOlder()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
			return false;
		// On iOS the system reads like "iPhone OS 7.1.2".
		string version = SystemInfo.operatingSystem.Replace("iPhone OS ", "");
		return int.Parse(version.Split('.')[0]) <= 7;
	}
}
