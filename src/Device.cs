using UnityEngine;

public static class Device
{
	/// <summary>
	/// Half the width of the UI in world units. The UI camera is orthographic with size 1 (half the
	/// screen height is one unit), so on a 16:9 screen this is 1.78.
	/// </summary>
	public static float UIRange
	{
		get { return (float)Screen.width / Screen.height; }
	}

	public static bool CanTilt()
	{
		return SystemInfo.supportsAccelerometer || SystemInfo.supportsGyroscope;
	}

	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
