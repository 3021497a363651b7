/*
 * Sets which car detail buttons are visible or colored for a given car state. Each listed state
 * sets all seven buttons, so the result depends only on the arguments, not on the earlier state.
 * The repair button's pulser is stopped at the start of every call, and only the Repairable case
 * starts it again.
 */
using UnityEngine;

public class CarDetailsButtons : MonoBehaviour {

	public ColoredMenuButton resprayButton;

	public ColoredMenuButton repairButton;

	public ColoredMenuButton upgradesButton;

	public ColoredMenuButton playButton;

	public ColoredMenuButton skipButton;

	public ColoredMenuButton buyButton;

	public ColoredMenuButton unlockButton;

	public void SetUpgradesAvailable(bool enable){
	}

	/// <summary>
	/// The play button shows in Ready and Repairable only when the car is not in the garage.
	/// Respray follows isCarColorable in every listed state. An unlisted state leaves the buttons
	/// as they were, with the pulse stopped.
	/// </summary>
	public void SetForState(CarState state, bool isInGarage = false, bool isCarColorable = false){

		// Stopping first means that leaving Repairable ends the pulse, and a repeated Repairable
		// call restarts it.
		SpritePulser repairPulser = repairButton.GetComponent<SpritePulser>();
		repairPulser.Stop();

		switch (state){

		case CarState.Ready:
			resprayButton.ToggleColor(isCarColorable);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(true);
			playButton.Toggle(!isInGarage);
			skipButton.Toggle(false);
			buyButton.Toggle(false);
			unlockButton.Toggle(false);

			break;
		case CarState.Repairable:
			resprayButton.ToggleColor(isCarColorable);
			repairButton.ToggleColor(true);
			repairPulser.Play();
			upgradesButton.ToggleColor(true);
			playButton.Toggle(!isInGarage);
			skipButton.Toggle(false);
			buyButton.Toggle(false);
			unlockButton.Toggle(false);

			break;
		case CarState.BeingRepaired:
			resprayButton.ToggleColor(isCarColorable);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(true);
			playButton.Toggle(false);
			skipButton.Toggle(true);
			buyButton.Toggle(false);
			unlockButton.Toggle(false);
	
			break;
		case CarState.Unlocked:
			resprayButton.ToggleColor(isCarColorable);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(false);
			playButton.Toggle(false);
			skipButton.Toggle(false);
			buyButton.Toggle(true);
			unlockButton.Toggle(false);
			
			break;
		case CarState.Locked:
			resprayButton.ToggleColor(isCarColorable);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(false);
			playButton.Toggle(false);
			skipButton.Toggle(false);
			buyButton.Toggle(false);
			unlockButton.Toggle(true);
	
			break;
		default:
			break;
		}
	}

}
