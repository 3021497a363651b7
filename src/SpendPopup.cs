/*
 * Adds a price area to the popup: it writes the action name, then fills one or two price slots
 * with an amount and the matching dark gold or VIP icon.
 */
using UnityEngine;

public class SpendPopup : Popup {
	public TextMesh tapActionDisplay;
	
	public GameObject priceObject;
	public TextMesh firstPriceDisplay;
	public SpriteRenderer firstPriceIcon;
	public TextMesh secondPriceDisplay;
	public SpriteRenderer secondPriceIcon;
	
	public void SetPrice(Price price, string actionName){
		tapActionDisplay.text = actionName;
		
		if(price.HasBothPrices()){
// Gold first, then Gem
			firstPriceDisplay.text = price.Gold.ToString();
			firstPriceIcon.sprite = SpriteManager.Instance.menuGoldDark;
			
			secondPriceDisplay.text = price.Vip.ToString();
			secondPriceIcon.sprite = SpriteManager.Instance.menuVipDark;
		}
		else{
// Only one set
			secondPriceDisplay.gameObject.SetActive(false);
			secondPriceIcon.gameObject.SetActive(false);
			
			// Without both prices, gold shows when HasGoldPrice is true and the VIP amount
			// otherwise; either goes in the first slot.
			if( price.HasGoldPrice() ){
				firstPriceDisplay.text = price.Gold.ToString();
				firstPriceIcon.sprite = SpriteManager.Instance.menuGoldDark;
			}
			else{
				firstPriceDisplay.text = price.Vip.ToString();
				firstPriceIcon.sprite = SpriteManager.Instance.menuVipDark;
			}
		}
	}
}
