/*
 * Drives one upgradable stat row in the car upgrade window: current and next stat bars, price,
 * time, and an Upgrade or Skip button. Refresh picks one of three states from the property:
 * upgradable, upgrading (with a countdown that ends in another Refresh), or maxed. Finished or
 * paid actions change the DataProperty and then call back into the parent window to save the car
 * and redraw.
 */
using UnityEngine;
public class CarDetailsUpgradeGroup : MonoBehaviour {
	
	public CarDetailsUpgradeWindow parent;
	
	private DataProperty currentDataProperty;

	public CarStatBar currentStatBar;
	public CarStatBar nextUpgradeStatBar;

	public TextMesh powerDisplay;

	public GameObject timeGroup;
	public TextMesh timeDisplay;

	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIcon;

	private int secondsToGo;

	public ColoredMenuButtonWithLabel button;

	private int currentValue = -1;

	/// <summary>
	/// Once a value has been passed to Refresh(int), this stays true for the life of the component,
	/// and later plain Refresh calls keep using the stored value.
	/// </summary>
	private bool hasCurrentValue = false;

	public GameObject exclamationMark;

	private enum UpgradeState{
		ReadyToUpgrade,
		Upgrading,
		CantUpgrade
	}

	public void Set(DataProperty property, int currentValue){
		currentDataProperty = property;
		Refresh(currentValue);
	}

	public void Set(DataProperty property){
		currentDataProperty = property;
		Refresh();
	}

	public void Refresh(int currentValue){
		hasCurrentValue = true;
		this.currentValue = currentValue;
		Refresh();
	}

	public void Refresh(){

		// Cancels this component's pending Tick and scheduled Refresh, so repeated refreshes never
		// stack timers.
		CancelInvoke();

		if(!hasCurrentValue){
			currentStatBar.SetForActual(currentDataProperty);
		}else{
			currentStatBar.SetForActual(currentDataProperty, currentValue);
		}

		if(currentDataProperty.HasNextLevel){
			if(!hasCurrentValue){
				nextUpgradeStatBar.SetForUpgrade(currentDataProperty);
			}else{
				nextUpgradeStatBar.SetForUpgrade(currentDataProperty, currentValue);
			}
			priceGroup.SetActive(true);
			timeGroup.SetActive(true);

			if(powerDisplay){
				// Shows the gain of the next level, for example NextPower 12 and CurrentPower 10
				// give "+2".
				powerDisplay.text = "+" + (currentDataProperty.NextPower - currentDataProperty.CurrentPower);
			}

			if(currentDataProperty.IsUpgrading()){
				// An upgrade whose time has run out is completed here, and the recursive Refresh
				// then draws the next level or the maxed state. The HP row also tells the parent,
				// which refills hit points.
				if(currentDataProperty.IsUpgradeFinishPending()){
					currentDataProperty.FinishUpgrade();
					if(currentStatBar.statType == CarStatType.HitPoints){
						parent.HPUpgradeFinished();
					}
					Refresh();
				}else{
					StartTicker(currentDataProperty.UpgradeSecondsLeft);
					// While upgrading, the price shown is the VIP skip cost, so the button spends
					// VIP to skip.
					SetPrice(Price.WithVip(currentDataProperty.NextSkipCost));
					SetButton(UpgradeState.Upgrading);
					if(exclamationMark){
						exclamationMark.SetActive(false);
					}
				}

			}else{
				StopTicker();
				
				if(currentDataProperty.NextDelay == 0){
					timeDisplay.text = "INSTANT";
				}else{
					SetUpgradeTime(currentDataProperty.NextDelay);
				}
				
				SetPrice(Price.WithGold(currentDataProperty.NextCost));
				SetButton(UpgradeState.ReadyToUpgrade);
				if(exclamationMark){
					// The mark appears only when the player's gold covers the next upgrade cost.
					exclamationMark.SetActive(PlayerData.Gold >= currentDataProperty.NextCost);
				}
			}

		}else{
			nextUpgradeStatBar.SetForMax();
			priceGroup.SetActive(false);
			timeGroup.SetActive(false);
			SetButton(UpgradeState.CantUpgrade);
			if(exclamationMark){
				exclamationMark.SetActive(false);
			}
			if(powerDisplay){
				powerDisplay.text = "MAX";
			}
		}
	}

	/// <summary>
	/// Refresh is scheduled one second after the countdown ends, so the pending finish is detected
	/// and completed.
	/// </summary>
	public void StartTicker(int seconds){
		secondsToGo = seconds;
		Tick();
		this.ReinvokeRepeating(Tick, 1, 1);
		this.Reinvoke(Refresh, secondsToGo + 1);
	}

	void Tick(){
		SetUpgradeTime(secondsToGo);
		// Stops at zero so the display never shows negative time.
		if(secondsToGo > 0){
			secondsToGo--;
		}
	}

	public void StopTicker(){
		this.CancelInvoke(Tick);
	}
	
	public void SetUpgradeTime(int upgradeSeconds){
		timeDisplay.text = Timer.FormatSeconds(upgradeSeconds);
	}

	Price currentPrice;
	/// <summary>
	/// Stores the price so that Upgrade, Skip and their confirmations spend the same amount that is
	/// shown.
	/// </summary>
	public void SetPrice(Price price){

		currentPrice = price;

		if(price.HasGoldPrice()){
			priceIcon.sprite = SpriteManager.Instance.menuGoldDark;
			priceDisplay.text = price.Gold.ToString();
		}else if(price.HasVipPrice()){
			priceIcon.sprite = SpriteManager.Instance.menuVipDark;
			priceDisplay.text = price.Vip.ToString();
		}

	}

	void SetButton(UpgradeState state){
		switch(state){
		case UpgradeState.ReadyToUpgrade:
			button.Set(this, "Upgrade", MenuButtonColor.Green);
			break;
		case UpgradeState.Upgrading:
			button.Set(this, "Skip", MenuButtonColor.Yellow);
			break;
		case UpgradeState.CantUpgrade:
			button.Toggle(false);
			break;
		}
	}

	/// <summary>
	/// Checks funds before asking for confirmation, and shows the insufficient funds popup instead
	/// when they are too low.
	/// </summary>
	void Upgrade(){
		if(PlayerData.CanSpendResources(currentPrice)){
			PopupManager.CreateSpendConfirmPopup(currentPrice, ConfirmUpgrade, null, "Upgrade", "Are you sure you want\n to upgrade this stat?", "UPGRADE");
		}else{
			PopupManager.CreateInsufficientFundsPopup(currentPrice);
		}
	}

	/// <summary>
	/// Funds are spent again at confirm time, and the upgrade starts only if that succeeds. Saving
	/// happens before the parent redraws all rows.
	/// </summary>
	void ConfirmUpgrade(){
		if(PlayerData.TrySpendingResources(currentPrice)){
			currentDataProperty.StartUpgrade();
			parent.SaveCar();
			parent.Refresh();
			Notifications.AskForNotifs();
		}
	}

	void Skip(){
		if(PlayerData.CanSpendResources(currentPrice)){
			PopupManager.CreateSpendConfirmPopup(currentPrice, ConfirmSkip, null, "Skip Time", "Are you sure you want\n to skip the wait?", "SKIP");
		}else{
			PopupManager.CreateInsufficientFundsPopup(currentPrice);
		}
	}

	/// <summary>
	/// Skipping completes the upgrade at once, and HP rows also refill through the parent before
	/// the car is saved.
	/// </summary>
	void ConfirmSkip(){
		if(PlayerData.TrySpendingResources(currentPrice)){
			currentDataProperty.FinishUpgrade();
			if(currentStatBar.statType == CarStatType.HitPoints){
				parent.HPUpgradeFinished();
			}
			parent.SaveCar();
			Refresh();
		}
	}
	
}
