/*
 * Window listing the five upgradable stats of one car, each in its own upgrade group. Show binds
 * every group to its property in the car data. Groups call back into this window to save the car,
 * redraw all rows, or refill hit points after an HP upgrade.
 */
using UnityEngine;

public class CarDetailsUpgradeWindow : Window {

	public CarDetailsPane control;

	private CarData data;

	public CarDetailsUpgradeGroup hitPointsGroup;
	
	public CarDetailsUpgradeGroup accelerationGroup;

	public CarDetailsUpgradeGroup maxSpeedGroup;

	public CarDetailsUpgradeGroup nitroSpeedGroup;

	public CarDetailsUpgradeGroup nitroTanksGroup;

	public void Show(CarData carData){
		data = carData; 
		
		// Only the HP row gets a separate current value: the player's remaining hit points.
		hitPointsGroup.Set(data.hitPoints, data.RemainingPlayerHitpoints);
		accelerationGroup.Set(data.dtData.accelTime);
		maxSpeedGroup.Set(data.dtData.maxSpeed);
		nitroSpeedGroup.Set(data.nitroData.maxSpeed);
		nitroTanksGroup.Set(data.nitroData.tanks);
		Show();
	}
	
	public void Refresh(){
		hitPointsGroup.Refresh(data.RemainingPlayerHitpoints);
		accelerationGroup.Refresh();
		maxSpeedGroup.Refresh();
		nitroSpeedGroup.Refresh();
		nitroTanksGroup.Refresh();
	}

	/// <summary>
	/// Refills HP before redrawing, so the HP row shows the new maximum.
	/// </summary>
	public void HPUpgradeFinished(){
		data.SetPlayerHPToMax();
		Refresh();
	}

	public void SaveCar(){
		data.ForceCheckAchievs();
		data.Save(true);
	}
	

	void CloseAction(){
		Hide();
	}

	/// <summary>
	/// Tells the pane only when the window was actually open, so hiding an already hidden window
	/// does not notify it again.
	/// </summary>
	public override void Hide ()
	{
		if(IsActive()){
			control.UpgradeWindowHidden();
		}
		base.Hide ();
	}
}
