/*
 * Lock overlay that counts down remaining seconds; it reactivates itself, updates the display
 * immediately and then updates it every second.
 */
using UnityEngine;

public class TimeLockOverlay : LockOverlay
{
	private const string prefabPath = "prefabPath";
	public TextMesh label;
	public TextMesh display;
	private int secondsToGo;
	public static TimeLockOverlay Create(Transform parent, Vector3 position = default(Vector3))
	{
		return CreationHelper.SpawnLocal<TimeLockOverlay>(prefabPath, parent, position);
	}
	public static TimeLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
	{
		return CreationHelper.SpawnLocal<TimeLockOverlay>(specificPrefabPath, parent, position);
	}
	public void Countdown(int seconds)
	{
		gameObject.SetActive(true);
		// Refresh displays the count before decrementing, so Countdown(10) shows 11 first, then
		// one less each second, and stays at 0 because of the clamp.
		secondsToGo = seconds + 1;
		Refresh();
		// Cancelling first keeps repeated Countdown calls from stacking extra repeating Refresh
		// calls.
		if (IsInvoking())
		{
			CancelInvoke();
		}
		this.InvokeRepeating(Refresh, 1f, 1f);
	}
	private void Refresh()
	{
		display.text = Helper.SecondsToTimeString(secondsToGo);
		secondsToGo--;
		if (secondsToGo < 0)
		{
			secondsToGo = 0;
		}
	}
}
