/*
 * Runs the car details screen. Refresh reads the selected car's data and redraws its name, stats,
 * power and price, and picks which buttons and lock display to show from its state: new, owned,
 * repairing or upgrading, repairable, ready, locked, unlocked or buyable. The spend actions check
 * the player's funds, open a confirm popup, spend again on confirm and then redraw. A timed
 * DelayFinished callback keeps Refresh running while repair or upgrade timers count down. Showcase
 * mode and the upgrade window slide the side UI out, and promo mode swaps the bottom bar for a
 * special-offer panel.
 */
using UnityEngine;
using MoPubLib;

public class CarDetailsPane : Pane
{

	public CarDetailsUpgradeWindow upgradeWindow;

	private CarData carData;
	public TextMesh carNameDisplay;

	public CarStatBar hitPointsBar;
	public CarStatBar accelerationBar;
	public CarStatBar maxSpeedBar;
	public CarStatBar nitroSpeedBar;
	public CarStatBar nitroAmountBar;

	public CarDetailsLock lockDisplay;

	private CarDetailFlow currentFlow;

	public MenuCarShowcase carShowcase;

	public CarDetailsButtons buttons;

	public CarDetailsPrice priceDisplay;

	public GameObject leftPane;
	public GameObject bottomBar;
	public GameObject carPick;

	/// <summary>
	/// Rest height of the left pane, read once in Init. The slide tweens move it 2 units above this
	/// and back to it.
	/// </summary>
	private float initialLeftPanePosition;

	/// <summary>
	/// isInShowcaseMode is the state the UI is in. isInTransition stays true for the 0.5 s a toggle
	/// animates and blocks further toggles until then.
	/// </summary>
	private bool isInShowcaseMode;
	private bool isInTransition;

	public CarDetailsNewCarLabel newCarLabel;

	public TextMesh currentPowerDisplay;
	public TextMesh maxPowerDisplay;
	public GameObject sideArrows;

	public Window insufficientPowerWindow;
	public TextMesh insufficientPowerCurrent;
	public TextMesh insufficientPowerDisplay;
	public TextMesh insufficientPowerBodyDisplay;
	public TextMesh insufficientPowerButtonDisplay;
	/// <summary>
	/// Required power from the last ShowInsufficientPowerWindow call, kept so
	/// InsufficientPowerConfirm can redo the same comparison.
	/// </summary>
	private int insufficientPowerRequired;

	public GameObject specialOffer;
	private bool specialOfferActive;
	public GameObject prevCarButton;
	public GameObject nextCarButton;
	public TextMesh specialOfferVipDisplay;
	public TextMesh specialOfferGoldDisplay;

	public GameObject upgradeExclamationMark;

	public bool SpecialOfferActive { get { return specialOfferActive; } }

	public override void Init()
	{
		base.Init();
		newCarLabel.Init();
		
		initialLeftPanePosition = leftPane.transform.position.y;
	}

	/// <summary>
	/// If a promo is running, hides the car-cycling arrows and bottom bar, shows the pack's VIP and
	/// cash bonuses, and loads the pack's car without changing currentFlow. Otherwise it restores
	/// the normal layout.
	/// </summary>
	public void SetForPromo()
	{
		DataManager dataMgr = DataManager.Instance;
		if (dataMgr.promoPackManager.IsPromoOngoing)
		{
			bottomBar.SetActive(false);
			specialOffer.SetActive(true);
			prevCarButton.SetActive(false);
			nextCarButton.SetActive(false);
			specialOfferActive = true;
			
			PromoPackData data = dataMgr.promoPackManager.CurrentPack;
			specialOfferVipDisplay.text = " + " + data.vipAmount.ToString();
			specialOfferGoldDisplay.text = " + " + data.cashAmount.ToString();

			CarData carData = dataMgr.carDataManager.FindCarByModel(data.carModel);
			LoadCarDetails(carData);
		}
		else
		{
			ClearPromo();
		}
	}

	public void ClearPromo()
	{
		bottomBar.SetActive(true);
		specialOffer.SetActive(false);
		prevCarButton.SetActive(true);
		nextCarButton.SetActive(true);
		specialOfferActive = false;
	}

	public void LoadCarDetails(CarData data)
	{
		carData = data;
		Refresh();
	}
	
	public void LoadCarDetails(CarData data, CarDetailFlow flow)
	{
		carData = data;
		currentFlow = flow;
		Refresh();
	}

	/// <summary>
	/// Draws the whole pane from carData; call it whenever the car or its state changes. The
	/// upgrade window is refreshed only if it is already open, so it is not opened here.
	/// </summary>
	public override void Refresh()
	{
		carData.Refresh(true);

		carNameDisplay.text = carData.displayName;

		if (upgradeWindow.IsActive())
		{
			upgradeWindow.Show(carData);
		}
		carShowcase.ShowCar(carData.model);

		carShowcase.SetColor(carData.CurrentPlayerMenuColor);
		RefreshStatBars();
		
		// Clears any pending timer first so that at most one DelayFinished is queued; the
		// repairing and upgrading branches below schedule a new one.
		this.CancelInvoke(DelayFinished);

		bool isInGarageFlow = currentFlow == CarDetailFlow.Garage;

		if (carData.isOwned)
		{
			bool isRepairing = carData.HasRepairDelay();
			bool isUpgrading = carData.HasUpgradeDelay();
				
			buttons.SetUpgradesAvailable(!carData.IsFullyUpgraded());

			// A new car opens straight into showcase mode with its label, and SetNotNew runs on
			// the car one second later so the next Refresh takes the normal branch.
			if (carData.isNew)
            {
                ToggleShowcaseMode(true, true);
                newCarLabel.Toggle(true);
                newCarLabel.PlayDelayed(5f);
                carData.Invoke(carData.SetNotNew, 1f);
                sideArrows.SetActive(false);
            }
			else
			{
				newCarLabel.Toggle(false);
			}

			if (isRepairing)
			{
				// The repair countdown and the longest upgrade countdown are shown together.
				// Refresh runs again when the shorter of the two ends.
				lockDisplay.ShowTimeLock(carData.RepairDelay, carData.LongestUpgradeDelay);
				buttons.SetForState(CarState.BeingRepaired, isInGarageFlow, carData.HasColors());
				priceDisplay.SetPrice("Skip repair:", carData.GetRepairSkipPrice());
				this.Invoke(DelayFinished, carData.GetShorterDelay());
			}
			else
			{
				if (carData.CanRepair())
				{
					buttons.SetForState(CarState.Repairable, isInGarageFlow, carData.HasColors());
					priceDisplay.SetPriceAndTime(
						"Repair for:",
						carData.GetRepairPrice(),
						carData.GetRepairTime()
					);
				}
				else
				{
					priceDisplay.Hide();
					buttons.SetForState(CarState.Ready, isInGarageFlow, carData.HasColors());
				}

				if (isUpgrading)
				{
					lockDisplay.Hide();
					// Hide then ShowTimeLock with a repair time of 0 shows only the upgrade
					// countdown.
					lockDisplay.ShowTimeLock(0, carData.LongestUpgradeDelay);
					this.Invoke(DelayFinished, carData.GetShorterDelay());
				}
				else
				{
					lockDisplay.Hide();
				}
				
			}
		}
		else
		{
			buttons.SetUpgradesAvailable(false);
			if (!carData.IsUnlocked)
			{
                // A car the player's level qualifies for is unlocked for free, made the last
                // chosen car, and redrawn through the unlocked branch by re-running Refresh.
                if (carData.CanAutoUnlock(PlayerData.Level))
                {
                    carData.Unlock();
                    DataManager.Instance.carDataManager.LastChosen = carData;
					this.Refresh();
                }
                else
                {
                    ToggleReady(false);
                    buttons.SetForState(CarState.Locked, isInGarageFlow, carData.HasColors());
                    priceDisplay.SetPrice("Unlock for:", carData.unlockCost);
                    lockDisplay.ShowLevelLock(carData.unlockLevel, carData.unlockCost);
                }
			}
			else
			{
				ToggleReady(false);
				buttons.SetForState(CarState.Unlocked, isInGarageFlow, carData.HasColors());
				priceDisplay.SetPrice("Buy for:", carData.buyCost);
				lockDisplay.Hide();
			}
		}

		currentPowerDisplay.text = carData.GetCurrentPower().ToString();
		maxPowerDisplay.text = "(MAX: " + carData.GetMaxPower().ToString() + ")";

		upgradeExclamationMark.SetActive(CanUpgradeAnything());
	}

	/// <summary>
	/// True only for an owned car where at least one of the four upgradeable properties has a next
	/// level the player can afford right now.
	/// </summary>
	private bool CanUpgradeAnything()
	{
		return carData.isOwned && (
			CanUpgrade(carData.dtData.accelTime) ||
			CanUpgrade(carData.dtData.maxSpeed) ||
			CanUpgrade(carData.nitroData.maxSpeed) ||
			CanUpgrade(carData.nitroData.tanks)
		);
	}

	private bool CanUpgrade(DataProperty prop)
	{
		// The comparison is inclusive: with NextCost 500 and Gold 500 the property counts as
		// upgradeable.
		return prop.HasNextLevel && prop.NextCost <= PlayerData.Gold;
	}

	private void RefreshStatBars()
	{
		// Hit points are the only bar that also gets a current value, the car's remaining hit
		// points.
		hitPointsBar.SetForActual(carData.GetStatData(CarStatType.HitPoints), carData.RemainingPlayerHitpoints);
		accelerationBar.SetForActual(carData.GetStatData(CarStatType.Acceleration));
		maxSpeedBar.SetForActual(carData.GetStatData(CarStatType.MaxSpeed));
		nitroSpeedBar.SetForActual(carData.GetStatData(CarStatType.NitroSpeed));
		nitroAmountBar.SetForActual(carData.GetStatData(CarStatType.NitroAmount));
	}

	private void ToggleReady(bool ready)
	{

	}

	#region Upgrades

	/// <summary>
	/// Called when the upgrade window closes. It slides the UI back and redraws, since upgrades may
	/// have changed stats, power and gold.
	/// </summary>
	public void UpgradeWindowHidden()
	{
		MoveUIIn();
        sideArrows.SetActive(true);
        Refresh();
	}

	#endregion

	private void DelayFinished()
	{
		Refresh();
	}

	/// <summary>
	/// Opens the repair confirm only when something needs repair and no repair is already running.
	/// The affordability check only decides which popup to show.
	/// </summary>
	public void Repair()
	{
		if (carData.HasAnythingToRepair())
		{
			if (!carData.HasRepairDelay())
			{
				if (PlayerData.CanSpendResources(carData.GetRepairPrice()))
				{
					PopupManager.CreateSpendConfirmPopup(carData.GetRepairPrice(), ConfirmRepair, null, "Repair", "Are you sure you want to repair?", "REPAIR");
				}
				else
				{
					PopupManager.CreateInsufficientFundsPopup(carData.GetRepairPrice());
				}
			}
			else
			{

			}
		}
		else
		{

		}
	}

	public void ConfirmRepair()
	{
		// Money is spent only here on confirm. The repair starts only if the spend succeeds, then
		// the pane redraws into the repairing state.
		if (PlayerData.TrySpendingResources(carData.GetRepairPrice()))
		{
			carData.StartRepair();
			Refresh();
            Notifications.AskForNotifs();
		}
	}

	public void SkipRepair()
	{
		if (PlayerData.CanSpendResources(carData.GetRepairSkipPrice()))
		{
			PopupManager.CreateSpendConfirmPopup(carData.GetRepairSkipPrice(), ConfirmSkipRepair, null, "Repair", "Are you sure you want to skip?", "SKIP");
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(carData.GetRepairSkipPrice());
		}
	}

	public void ConfirmSkipRepair()
	{
		// Pays the skip price and finishes the repair at once.
		if (PlayerData.TrySpendingResources(carData.GetRepairSkipPrice()))
		{
			carData.FinishRepair();
			Refresh();
		}
	}

	public void Unlock()
	{
		if (PlayerData.CanSpendResources(carData.unlockCost))
		{
			PopupManager.CreateSpendConfirmPopup(carData.unlockCost, ConfirmUnlock, null, "Unlock", "Do you want to unlock\n" + carData.displayName + "?", "UNLOCK");
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(carData.unlockCost);
		}
	}

	public void ConfirmUnlock()
	{
		// One payment of unlockCost both unlocks the car and makes it owned.
		if (PlayerData.TrySpendingResources(carData.unlockCost))
		{
			carData.Unlock();
			carData.Buy(); // Buy the car as well
			Refresh();
		}
	}

	public void Buy()
	{
		if (PlayerData.CanSpendResources(carData.buyCost))
		{
			PopupManager.CreateSpendConfirmPopup(carData.buyCost, ConfirmBuy, null, "Buy", "Do you want to buy\n" + carData.displayName + "?", "BUY");
		}
		else
		{
			PopupManager.CreateInsufficientFundsPopup(carData.buyCost);
		}
	}

	public void ConfirmBuy()
	{
		if (PlayerData.TrySpendingResources(carData.buyCost))
		{
			carData.Buy();
			Refresh();
		}
	}

	public void CycleColor()
	{
		carData.CycleColorForward();
		carShowcase.SetColor(carData.CurrentPlayerMenuColor);
	}

	/// <summary>
	/// Continues only with an owned car that is not repairing. force is passed on to
	/// MenuControl.CarPicked and is true from PlayAnywayAction.
	/// </summary>
	private void ChooseCurrentCarAndContinue(bool force = false)
	{
		if (carData.IsOwned && !carData.HasRepairDelay())
		{
			MenuControl.instance.CarPicked(carData, force);
		}
		else
		{
		}
	}
	
	/// <summary>
	/// While the upgrade window is open, cycling skips to the next or previous owned car only,
	/// since the window only serves owned cars.
	/// </summary>
	public void CycleCarNextAction()
	{		
		if (upgradeWindow.IsActive())
		{
			MenuControl.instance.ChooseNextOwnedCar();
		}
		else
		{
			MenuControl.instance.ChooseNextCar();
		}
	}
	
	public void CycleCarPrevAction()
	{
		if (upgradeWindow.IsActive())
		{
			MenuControl.instance.ChoosePreviousOwnedCar();
		}
		else
		{
			MenuControl.instance.ChoosePreviousCar();
		}
	}
	
	#region UI moving in/out

	/// <summary>
	/// Snaps carPick, the bottom bar and the left pane to their off-screen heights, then tweens
	/// them back in over 0.5 s with an overshoot ease. For example, the bottom bar goes from -1.6
	/// to -0.63.
	/// </summary>
	private void MoveUIIn()
	{
		if (carPick)
		{
			carPick.transform.SetLocalPositionY(1.5f);
			iTween.MoveTo(carPick, iTween.Hash(
				"y", 0.85, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack)
			);
		}

		bottomBar.transform.SetLocalPositionY(-1.6f);
		leftPane.transform.SetLocalPositionY(initialLeftPanePosition + 2f);

		iTween.MoveTo(bottomBar, iTween.Hash(
			"y", -0.63, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack)
		);
		
		iTween.MoveTo(leftPane, iTween.Hash(
			"y", initialLeftPanePosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack)
		);

        sideArrows.SetActive(true);
    }

	private void MoveUIOut()
	{
		// Running tweens are stopped first so that an unfinished slide-in does not fight the
		// slide-out.
		if (carPick)
		{
			iTween.Stop(carPick);
			iTween.MoveTo(carPick, iTween.Hash(
				"y", 1.5f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack)
			);
		}

		iTween.Stop(bottomBar);
		iTween.Stop(leftPane);

		iTween.MoveTo(bottomBar, iTween.Hash(
			"y", -1.6f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack)
		);
		
		iTween.MoveTo(leftPane, iTween.Hash(
			"y", initialLeftPanePosition + 2f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack)
		);

        sideArrows.SetActive(false);
    }

	#endregion
	#region Showcase
	
	public void ToggleShowcaseMode()
	{
		ToggleShowcaseMode(!isInShowcaseMode);
	}
	
	/// <summary>
	/// The XOR lets the call act only when the requested state differs from the current one. For
	/// example, enabling while already in showcase mode does nothing. The 0.5 s lock matches the
	/// duration of the tweens and the showcase animation.
	/// </summary>
	private void ToggleShowcaseMode(bool enable, bool newCar = false)
	{
		// Do not toggle while in transition
		
		if (!isInTransition && (enable ^ isInShowcaseMode))
		{
			isInTransition = true;
			
			if (enable)
			{
				MoveUIOut();
				
				carShowcase.ToggleShowcaseMode(true, 0.5f, newCar);
				
				isInShowcaseMode = true;
			}
			else
			{
				MoveUIIn();
				
				carShowcase.ToggleShowcaseMode(false, 0.5f, newCar);
				
				isInShowcaseMode = false;
                
                if (newCarLabel.IsActive())
                {
                    newCarLabel.Toggle(false);
                }
			}
			
			this.Reinvoke(ShowcaseModeToggleFinished, 0.5f);
		}
	}
	
	void ShowcaseModeToggleFinished()
	{
		isInTransition = false;
	}
	
	#endregion
	#region Show/Hide
	
	protected override void WillShow()
	{
		if (upgradeWindow.IsActive())
		{
			upgradeWindow.Hide();
		}

		base.WillShow();
	}
	
	/// <summary>
	/// A new car skips the slide-in because Refresh puts such a car in showcase mode, where the UI
	/// stays out.
	/// </summary>
	public override void Show()
	{
		WillShow();
		
		this.Invoke(ShowFinished, 0.5f);
		
		if (!carData.isNew)
		{
			MoveUIIn();
		}
		
		carShowcase.Show();
	}
	
	public override void Hide()
	{
		WillHide();

		MoveUIOut();
		
		this.Invoke(HideFinished, 0.5f);
	}

	protected override void WillHide()
	{
		carShowcase.Hide();
		upgradeWindow.Hide();

		base.WillHide();
		
		// Leaving the pane while a special offer is shown asks for notification permission.
		if (SpecialOfferActive)
		{
			Notifications.AskForNotifs();
		}
	}
	
	/// <summary>
	/// The pane may hide only when no overlay is open and showcase mode is fully off.
	/// </summary>
	public override bool CanHide()
	{
		return !upgradeWindow.IsActive() && !isInShowcaseMode && !isInTransition && !insufficientPowerWindow.IsActive();
	}
	
	/// <summary>
	/// Closes only the topmost layer per call, in this order: the insufficient-power window, then
	/// the upgrade window, then showcase mode. CanHide stays false until all of them are closed.
	/// </summary>
	public override void PrepareToHide()
	{
		if (insufficientPowerWindow.IsActive())
		{
			insufficientPowerWindow.Hide();
		}
		else if (upgradeWindow.IsActive())
		{
			upgradeWindow.Hide();
		}
		else if (isInShowcaseMode)
		{
			ToggleShowcaseMode(false);
		}
	}

	#endregion
	
	public void ShowInsufficientPowerWindow(int requiredPower)
	{
		insufficientPowerDisplay.text = requiredPower.ToString();
		insufficientPowerCurrent.text = carData.GetCurrentPower().ToString();
		
		// If the car's max power can reach the requirement, tuning is offered; otherwise buying
		// another car is. For example, with required 300 and max 280 the button reads "Buy".
		if (carData.GetMaxPower() >= requiredPower)
		{
			insufficientPowerBodyDisplay.text = "Your car needs\nmore power!";
			insufficientPowerButtonDisplay.text = "Tuning";
		}
		else
		{
			insufficientPowerBodyDisplay.text = "You need car\nwith more power!";
			insufficientPowerButtonDisplay.text = "Buy";
		}
		
		insufficientPowerWindow.Show();
		
		insufficientPowerRequired = requiredPower;
	}
	
	private void InsufficientPowerConfirm()
	{
		// When the car cannot reach the stored requirement, it loads the first car in list order
		// whose max power is strictly above it. If no car has more, the loop leaves the last car
		// in the list chosen.
		if (carData.GetMaxPower() < insufficientPowerRequired)
		{
			CarDataManager cdm = DataManager.Instance.carDataManager;
			
			CarData chosen = null;
			
			foreach (CarData cd in cdm.datas)
			{
				chosen = cd;
				if (cd.GetMaxPower() > insufficientPowerRequired)
				{
					break;
				}
			}

			LoadCarDetails(chosen);
		}
		else
		{
			UpgradesAction();
		}

		insufficientPowerWindow.Hide();
	}
	
	private void CloseInsufficientPowerWindow()
	{
		insufficientPowerWindow.Hide();
	}
	
	#region Speech bubble button responses
	
	private void RepairAction()
	{
		if (carData.IsOwned)
		{
			Repair();
		}
	}
	
	private void ResprayAction()
	{
		CycleColor();
	}
	
	private void UpgradesAction()
	{
		if (carData.IsOwned)
		{
			upgradeWindow.Show(carData);
            sideArrows.SetActive(false);

			MoveUIOut();
		}
	}
	
	private void PlayAnywayAction()
	{
		if (carData.IsOwned)
		{
			ChooseCurrentCarAndContinue(true);
		}
	}
	
	private void PlayAction()
	{
		if (carData.IsOwned)
		{
			ChooseCurrentCarAndContinue();
		}
	}
	
	private void SkipAction()
	{
		SkipRepair();
	}
	
	private void UnlockAction()
	{
		Unlock();
	}
	
	private void BuyAction()
	{
		Buy();
	}
	
	/// <summary>
	/// Starts the store purchase for the current pack and moves straight on to the highest race.
	/// </summary>
	private void BuyPromoAction()
	{
		DataManager dataMgr = DataManager.Instance;
		StoreManager.PurchaseItem(dataMgr.promoPackManager.CurrentPack.iapId);
		MenuControl.instance.ChooseHighestRace();
	}

	/// <summary>
	/// Checked every frame so that a promo that ends while the pane is open restores the normal
	/// layout and redraws the car.
	/// </summary>
	private void Update()
	{
		if (specialOfferActive && !DataManager.Instance.promoPackManager.IsPromoOngoing)
		{
			ClearPromo();
			Refresh();
		}
	}
	
	#endregion
}
