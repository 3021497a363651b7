/*
 * Static factory that spawns popup prefabs from resource paths at a fixed position, then
 * initializes each with callbacks and text. PopupType maps to a path through GetPopupPath, except
 * for the insufficient-funds popup, which uses its path directly and picks gold or VIP content
 * from a currency type.
 */
using UnityEngine;
using System;

public class PopupManager : MonoBehaviour { 
	public const string spendConfirmPopupPath = "Prefabs/Popups/PopupSpend"; 
	public const string confirmPopupPath = "Prefabs/Popups/Popup";
	/// <summary>
	/// Confirm and Info popups share one prefab path; only their callbacks and strings differ.
	/// </summary>
	public const string infoPopupPath = "Prefabs/Popups/Popup";
	
	public const string insufficientCarPopupPath = "Prefabs/Popups/PopupInsufficientCar";
	public const string insufficientUpgradesPopupPath = "Prefabs/Popups/PopupInsufficientUpgrades";
	public const string insufficientFundsPopupPath = "Prefabs/Popups/PopupInsufficientFunds";
	
	public const string noResourcesString = "You don't have enough\nfunds";
	
	/// <summary>
	/// Every factory method here spawns at this point, half a unit along z from the origin.
	/// </summary>
	private static readonly Vector3 popupPosition = new Vector3(0, 0, 0.5f);
	
	// Create a normal popup with a label, body, and two buttons
	public static void CreatePopup(PopupType type, Action confirmAction, Action closeAction, string label, string body){
		// Only label, body and the confirm and close callbacks are set here, whatever type is
		// passed.
		Popup pop = CreationHelper.Spawn<Popup>(GetPopupPath(type), popupPosition);

		pop.Init(confirmAction, closeAction);
		pop.SetStrings(label, body);
	}
	
	public static void CreateInsufficientCarPopup(Action confirmAction, Action cancelAction, Action closeAction){
		TwoButtonPopup popup = CreationHelper.Spawn<TwoButtonPopup>(GetPopupPath(PopupType.InsufficientCar), popupPosition);
		popup.Init(confirmAction, cancelAction, closeAction);
	}

	public static void CreateInsufficientUpgradesPopup(Action confirmAction, Action cancelAction, Action closeAction){
		TwoButtonPopup popup = CreationHelper.Spawn<TwoButtonPopup>(GetPopupPath(PopupType.InsufficientTuning), popupPosition);
		popup.Init(confirmAction, cancelAction, closeAction);
	}

	// Create a popup that says "get more {resource} now?
	public static void CreateInsufficientFundsPopup(Price price) {
		// HasGoldPrice decides alone: true gives the gold popup, anything else the VIP one.
		CreateInsufficientFundsPopup(price.HasGoldPrice() ? CurrencyType.Gold : CurrencyType.Vip);
	}
	
	public static void CreateInsufficientFundsPopup(CurrencyType currencyType){
		InsufficientFundsPopup pop = CreationHelper.Spawn<InsufficientFundsPopup>(insufficientFundsPopupPath, popupPosition);
		pop.Init(currencyType);
	}

	public static void CreateSpendConfirmPopup(Price price, Action confirmAction, Action closeAction, string label, string body, string actionName){
		SpendPopup pop = CreationHelper.Spawn<SpendPopup>(GetPopupPath(PopupType.ConfirmSpend), popupPosition);
		pop.Init(confirmAction, closeAction);
		pop.SetStrings(label, body);
		// SetPrice comes last and writes the action name and amounts into the spend prefab's price
		// fields.
		pop.SetPrice(price, actionName);
	}
	
	private static string GetPopupPath(PopupType type){
		switch(type){
			case PopupType.ConfirmSpend:
				return spendConfirmPopupPath;
			case PopupType.Confirm:
				return confirmPopupPath;
			case PopupType.Info:
				return infoPopupPath;
			
			case PopupType.InsufficientCar:
				return insufficientCarPopupPath;
			case PopupType.InsufficientTuning:
				return insufficientUpgradesPopupPath;
			
			case PopupType.InsufficientFunds:
				return insufficientFundsPopupPath;
			// An unlisted type falls back to the plain confirm prefab.
			default:
				return confirmPopupPath;
		}
	}
}
