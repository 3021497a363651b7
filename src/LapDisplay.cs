using UnityEngine;
using MoPubLib;

public class LapDisplay : MonoBehaviour
{
	public TextMesh display;
	
	private int lapCount, currentLap;
	
	public void Init(int lapCount)
	{
		this.lapCount = lapCount;
		
		// On init, force set to the current lap
		Set(0, true);
	}
	
	// Include a forcing option in the off chance that we jump from lap 0 to lap 0
	public void Set(int lap, bool force = false)
	{
		if (currentLap != lap || force)
		{
			currentLap = lap;
			// The lap is zero-based internally, so lap 0 of 3 shows as "Lap: 1/3".
			display.text = string.Format("Lap: {0}/{1}", currentLap + 1, lapCount);
			
			// Animate only if the display is active
			if (gameObject.activeSelf)
				iTween.ScaleFrom(gameObject, transform.localScale * 2, 0.5f);
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
