/*
 * Shows the HUD reset button when the player's car has moved slower than 5 units for half a
 * second, and hides it as soon as speed returns. It stays disabled until 3 seconds after the race
 * starts, and GameController supplies the car through Init.
 */
using UnityEngine;

public class PlayerCarResetWatcher : MonoBehaviour {
	
	const float stoppedTimeToShow = .5f;
	const float ridingTimeToHide = .1f;
	
	float stoppedTime;
	
	Car playerCar;
	Drivetrain playerDt;
	const float veloTreshold = 5f;

	bool isShowingResetButton;

	void Awake() {
		GameController.RaceStartedEvent += RaceStarted;
		enabled = false;
	}

	void OnDestroy() {
		GameController.RaceStartedEvent -= RaceStarted;
	}

	public void Init(Car playerCar) {
		this.playerCar = playerCar;
		playerDt = playerCar.GetComponent<Drivetrain>();
	}
	
	void RaceStarted() {
		this.Invoke(Enable, 3f);
	}

	void Enable() {
		enabled = true;
	}

	void Update() {
		if(!playerCar) return;

		// Absolute drivetrain velocity is used, so slow reversing also counts as stopped.
		if(Mathf.Abs(playerDt.velo) < veloTreshold) {
			stoppedTime += Time.deltaTime;
			if(stoppedTime >= stoppedTimeToShow) {
				stoppedTime = 0f;
				if(!isShowingResetButton) {
					ToggleShowing(true);
				}
			}
		}
		else {
			stoppedTime = 0f;
			// Hides on every fast frame, even when the button is already hidden, so the HUD is
			// called every such frame.
			ToggleShowing(false);
		}
	}

	void ToggleShowing(bool enable) {
		stoppedTime = 0f;
		isShowingResetButton = enable;
		PlayerHUD.instance.ToggleResetButton(enable, ResetSourceID.Watcher);
	}
	

	/// <summary>
	/// Unity calls Reset in the editor when the component is reset; here it only clears the
	/// counters.
	/// </summary>
	void Reset() {
		stoppedTime = 0f;
		isShowingResetButton = false;
	}
}
