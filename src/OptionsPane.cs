/*
 * Options screen that shows the current camera mode, steering method and speed units as button
 * labels, flips each setting through the Options store, and saves the store when the pane hides.
 * Showing refreshes all three labels before the base pane activates itself, then slides an anchor
 * in. Hiding saves first, then slides the anchor out and reports the hide to the menu control
 * through the base callbacks.
 */
using UnityEngine;
using MoPubLib;

public class OptionsPane : Pane {
	// REFERENCES
	public TextMesh chosenCameraModeDisplay;	// Text label within chosen camera mode button
	public TextMesh chosenSteeringMethodDisplay;		// Text label within chosen steering type button
	public TextMesh chosenSpeedUnitsDisplay;			// Text label within chosen speed units button
	
	public GameObject animationAnchor;

	public Window galleryWindow;
	
	// METHODS
	protected override void WillShow(){
		
		// Refresh the chosen overflow settings
		RefreshCamera();
		RefreshSteering();
		RefreshUnits();
		
		base.WillShow();
	}
	
	protected override void WillHide(){		
		base.WillHide();
		
		Options.Save();		
	}
	
	public override void Show(){
		WillShow();

		// Stopping any running tween first keeps a quick show-after-hide from fighting an
		// unfinished slide; the anchor starts at y 2 and drops to 0 over 0.5 s, matching the 0.5 s
		// delay before ShowFinished.
		iTween.Stop(animationAnchor);
		animationAnchor.transform.SetLocalPositionY(2f);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 0f, "time", 0.5f));

		this.Reinvoke(ShowFinished, 0.5f);
	}
	
	public override void Hide(){
		WillHide();

		iTween.Stop(animationAnchor);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 2f, "time", 0.5f));

		// HideFinished, which deactivates the pane, is scheduled at 0.25 s, halfway through the
		// 0.5 s slide out.
		this.Reinvoke(HideFinished, 0.25f);
	}
	
	private void RefreshCamera(){
		// The default text stays only when the mode matches neither case.
		string label = "Camera";
		switch(Options.CameraMode){
			case CameraFollowMode.Normal:
				label = "Normal";
				break;
			case CameraFollowMode.Immersive:
				label = "Immersive";
				break;
		}
		
		chosenCameraModeDisplay.text = label;
	}
	
	private void RefreshSteering(){
		string label = "Steering";
		switch(Options.SteeringMethod){
			case SteeringMethod.Tilt:
				label = "Tilt";
				break;
			case SteeringMethod.Buttons:
				label = "Buttons";
				break;
		}
		
		chosenSteeringMethodDisplay.text = label;
	}

	private void RefreshUnits(){
		string label = "Units";
		switch(Options.SpeedUnits){
			case SpeedDisplayUnits.KPH:
				label = "KMH";
				break;
			case SpeedDisplayUnits.MPH:
				label = "MPH";
				break;
		}
		
		chosenSpeedUnitsDisplay.text = label;
	}
	
	// Cycles through CameraMode, updates the Options object and RefreshCamera
	private void ChangeCameraAction() {
		CameraFollowMode newMode = CameraFollowMode.Normal;
		switch(Options.CameraMode){
			case CameraFollowMode.Normal:
				newMode =  CameraFollowMode.Immersive;
				break;
			case CameraFollowMode.Immersive:
				newMode = CameraFollowMode.Normal;
				break;
		}
		
		Options.CameraMode = newMode;
		RefreshCamera();
	}
	
	// Cycles through SteeringMethod, updates the Options object and RefreshSteering
	private void ChangeSteeringAction() {
		SteeringMethod newSteering = SteeringMethod.Tilt;
		switch(Options.SteeringMethod){
			case SteeringMethod.Tilt:
				newSteering =  SteeringMethod.Buttons;
				break;
			case SteeringMethod.Buttons:
				// Buttons goes to Tilt only on a device that can tilt; otherwise the choice stays
				// on Buttons, so the toggle does nothing there.
				if ( Device.CanTilt() ) {
					newSteering =  SteeringMethod.Tilt;
				} else {
					newSteering = SteeringMethod.Buttons;
				}

				break;
		}
		
		Options.SteeringMethod = newSteering;
		RefreshSteering();
	}
	
	// Same as "Change Steering Method", but with Speed Units
	private void ChangeUnitAction() { 
		SpeedDisplayUnits newUnit = SpeedDisplayUnits.KPH;
		switch(Options.SpeedUnits){
			case SpeedDisplayUnits.KPH:
				newUnit = SpeedDisplayUnits.MPH;
				break;
			case SpeedDisplayUnits.MPH:
				newUnit = SpeedDisplayUnits.KPH;
				break;

		}
		
		Options.SpeedUnits = newUnit;
		RefreshUnits();
	}
	
	private void GalleryAction(){
		MenuControl.instance.ShowGalleryWindow();
	}
}
