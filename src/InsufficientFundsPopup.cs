/*
 * Shows either the gold or the VIP section of the insufficient-funds popup by currency type and
 * sets confirm to buy the matching pack; closing runs no callback.
 */
using UnityEngine;

public class InsufficientFundsPopup : Popup {
	public GameObject goldGroup;
	public GameObject vipGroup;
	
	public void Init(CurrencyType currencyType){
		StoreItemID storeItemId = StoreItemID.GoldPack3;
		
		if(currencyType == CurrencyType.Gold){
			goldGroup.SetActive(true);
			vipGroup.SetActive(false);
			storeItemId = StoreItemID.GoldPack3;
		}
		else{
			goldGroup.SetActive(false);
			vipGroup.SetActive(true);
			storeItemId = StoreItemID.VipPack3;
		}
		
		// Confirming buys the matching currency pack
		Init(() => {
			StoreManager.PurchaseItem(storeItemId);
		}, null);
	}
}
