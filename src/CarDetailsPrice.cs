/*
 * Shows a labelled price with a gold or VIP icon, optionally with a duration. The layout is moved
 * sideways depending on whether the time group is shown.
 */
using UnityEngine;

public class CarDetailsPrice : MonoBehaviour {

	public TextMesh priceDisplay;

	public TextMesh priceLabelDisplay;

	public SpriteRenderer iconDisplay;

	public GameObject timeGroup;

	public TextMesh timeDisplay;

	public void SetPrice(string label, Price price){
		priceLabelDisplay.text = label;

		// Gold wins when both prices are set. If neither is set, the icon and amount keep whatever
		// they showed before.
		if(price.HasGoldPrice()){
			iconDisplay.sprite = SpriteManager.Instance.menuGoldLight;
			priceDisplay.text = price.Gold.ToString();
		}else if(price.HasVipPrice()){
			iconDisplay.sprite = SpriteManager.Instance.menuVipLight;
			priceDisplay.text = price.Vip.ToString();
		}

		timeGroup.SetActive(false);
		gameObject.SetActive(true);
		transform.SetLocalPositionX(1.040206f);
	}

	public void SetPriceAndTime(string label, Price price, int seconds){
		priceLabelDisplay.text = label;
		
		if(price.HasGoldPrice()){
			iconDisplay.sprite = SpriteManager.Instance.menuGoldLight;
			priceDisplay.text = price.Gold.ToString();
		}else if(price.HasVipPrice()){
			iconDisplay.sprite = SpriteManager.Instance.menuVipLight;
			priceDisplay.text = price.Vip.ToString();
		}

		timeGroup.SetActive(true);
		timeDisplay.text = Helper.SecondsToTimeString(seconds);
		gameObject.SetActive(true);
		// Shifted left to make room for the visible time group, against the position used by
		// SetPrice.
		transform.SetLocalPositionX(-0.41f);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
