/*
 * Shows the current promo pack's vip and gold amounts with a countdown, and hides its own
 * GameObject when no promo is running. Refresh fills in the texts and starts a once-per-second
 * timer update. Resuming the app calls Refresh again one frame later.
 */
using UnityEngine;
using System.Collections;

public class PromoPackMainDisplay : MonoBehaviour
{
	public TextMesh vipDisplay;
	public TextMesh goldDisplay;

	public TextMesh timeDisplay;

	PromoPackData currentPack;
	PromoPackManager promoManager;

	void Start ()
	{
	}

	public void Refresh()
	{
		promoManager = DataManager.Instance.promoPackManager;

		if(promoManager.IsPromoOngoing)
		{
			Enable();

			currentPack = promoManager.CurrentPack;

			vipDisplay.text = currentPack.vipAmount.ToString();
			goldDisplay.text = currentPack.cashAmount.ToString();

			RefreshTime();

			// Cancelling first keeps repeated Refresh calls from stacking several timers.
			CancelInvoke("RefreshTime");
			InvokeRepeating("RefreshTime", 1, 1);
		}
		else
		{
			Disable();
		}
	}

	void RefreshTime()
	{
		if(promoManager.IsPromoOngoing)
		{
			timeDisplay.text = Helper.SecondsToTimeString(promoManager.SecondsToEnd);
		}
		else
		{
			// The countdown also hides the display if the promo ends while it is showing.
			Disable();
		}
	}

	void Enable()
	{
		gameObject.SetActive(true);
	}

	void Disable()
	{
		gameObject.SetActive(false);
		currentPack = null;
	}
	
	IEnumerator WaitFrameAndRefresh()
	{
		// Waits one frame before calling Refresh.
		yield return null;
		Refresh();
	}

	void OnApplicationPause (bool paused)
	{
		if(!paused)
		{
			StartCoroutine("WaitFrameAndRefresh");
		}
	}
}
