/*
 * Drives one race scene. Awake takes the current RaceData (or builds a debug race), spawns the
 * cars and initializes the track, UI and camera. Start waits for the race loader to hide,
 * optionally shows a tutorial, then counts down and releases the cars. During the race, other
 * components report finishes, destructions, eliminations and checkpoint results here; these write
 * results into RaceData, mark racers finished on the track and end the race. FinishRace fires
 * RaceFinishedEvent and schedules ForceFinishRace three seconds later, which marks the data
 * finished and loads the menu.
 */
using UnityEngine;
using Core;
using EventExtensions;
using System;
using Trackmania;

public class GameController : MonoBehaviour, IEscapeBackable {
	
	/// <summary>
	/// Set in Awake; other scripts reach the controller through this field.
	/// </summary>
	public static GameController instance;
	
	public UIControl ui;
	
	public int debugPlayerCount;
	public static event EventExtensions.EventDelegate RaceStartedEvent;
	public static event EventExtensions.EventDelegate RacePausedEvent;
	public static event EventExtensions.EventDelegate RaceResumedEvent;
	public static event EventExtensions.EventDelegate RaceFinishedEvent;

	public Car[] cars;

	public CarDebug carDebug;
	public FollowCamera cam;

	public TrackController track;
	
	RaceData raceData;
	RaceType raceType;

	public bool raceStarted;

	public bool forceDebugRace;

	public bool isPaused;
	float timescaleBeforePause;

	bool addedGameCount;

	void Awake() {
		Global.Init();
		
		GameController.instance = this;

		// forceDebugRace overrides any race data passed in from the menu.
		if(RaceData.current == null || forceDebugRace) {
			CreateDebugRace();
		}
		else {
			raceData = RaceData.current;
		}

		raceType = raceData.raceType;

		Application.targetFrameRate = 60;

		EscapeButtonHandler.Register(this);

		// Order matters: the cars must exist before track.SetupCars. The camera is initialized but
		// kept off until PreRaceCinematicFinished turns it on.
		track.Init();
		CreateCars();
		track.SetupCars(cars);
		ui.Init();
		cam.Init();
		cam.Toggle(false);
	}

	void Start() {
		Global.LateInit();

		ui.LateInit();

		carDebug.Init();
		carDebug.SetFor(0);
		
		HandleLoader();
	}

	void HandleLoader() {
		// If the loader has already finished, the flow proceeds at once; otherwise it waits for
		// the loader's event. With no loader in the scene, the HUD is hidden and the race flow
		// starts immediately.
		if(RaceLoader.instance) {
			if(RaceLoader.instance.isLoaded) {
				LoaderFinishedLoading();
			}
			else {
				RaceLoader.LoadingFinishedEvent += LoaderFinishedLoading;
			}
		}
		else {
			ui.ToggleButtonsAndHUD(false);
			LoaderHidden();
		}
	}

	void LoaderFinishedLoading() {
		ui.ToggleButtonsAndHUD(false);
		// Each handler unsubscribes itself, so the static loader events stop referencing this
		// controller once they have fired.
		RaceLoader.LoadingFinishedEvent -= LoaderFinishedLoading;
		RaceLoader.HidingFinishedEvent += LoaderHidden;
		RaceLoader.instance.Hide();
	}
	
	void LoaderHidden() {
		RaceLoader.HidingFinishedEvent -= LoaderHidden;

		// With a tutorial, the pre-race camera is disabled and the countdown waits for
		// TutorialHidden.
		if(raceData.map.showTutorial) {
			TutorialWindow.Create(ui.transform, TutorialHidden);
			track.startLocations.DisablePreRaceCamera();
		}
		else {
			StartRaceAfterDelay();
			track.startLocations.PlayPreRaceCamera();
		}
	}

	void TutorialHidden() {
		StartRaceAfterDelay();
		track.startLocations.PlayPreRaceCamera();
	}

	public void PreRaceCinematicFinished() {
		cam.Toggle(true);
		ui.ToggleButtonsAndHUD(true);
	}

	void StartRaceAfterDelay() {
		ui.StartCountdown(4);
		// The countdown starts from 4, and StartRace fires 4.8 s later.
		this.Invoke(StartRace, 4.8f);
	}

	void CreateCars() {
		// Resizing keeps cars already assigned in the Inspector and spawns only the empty slots;
		// index 0 is the player.
		System.Array.Resize(ref cars, raceData.RacerCount);
		for (int i = 0; i < raceData.RacerCount; i++) {
			if(cars[i] == null) {
				cars[i] = CreateCar(raceData.racers[i], i, i == 0);
			}
		}

		PlayerCarResetWatcher watcher = GetComponentInChildren<PlayerCarResetWatcher>();
		if(watcher) {
			watcher.Init(cars[0]);
		}
	}

	Car CreateCar(RacePlayerData racerData, int id, bool isPlayer) {
		Car car = CreationHelper.Spawn<Car>(racerData.PrefabName);
		car.Init(id, isPlayer, racerData.name);
		// Cars spawn held in place until ReleaseTheCars.
		car.ToggleForceStop(true);
		return car;
	}

	void CreateDebugRace() {
		RaceData.SetDebugRace(debugPlayerCount);
		raceData = RaceData.current;
	}
	
	public void StartRace() {
		
		Timer.instance.Run();

		ReleaseTheCars();
		RaceStartedEvent.Fire();

		// raceStarted lets Resume restart the timer only once the race has begun.
		raceStarted = true;
	}

	void ReleaseTheCars() {
		for(int i = 0;i<cars.Length; i++) {
			cars[i].ToggleForceStop(false);
		}
	}

	public void ResetCar(int id = 0) {
		Car car = cars[id];
		// When the track allows it, the car moves to the nearest reset point and AI cars refresh
		// their target point; otherwise it returns to the start locations.
		if(track.CanReset()) {
			car.Reset(track.GetNearestResetPoint(car.transform.position), true);
			if(!car.isPlayer) {
				AICar aiCar = car.GetComponent<AICar>();
				if(aiCar) {
					aiCar.ForcePointRefresh();
				}
			}
		}
		else {
			car.Reset(track.startLocations.transform, false);
		}
	}
	
	public void CarCrashed(Car car) {
	}
	
	/// <summary>
	/// Only acts in Destruction and Duel races. A destroyed car finishes in last place.
	/// </summary>
	public void CarDestroyed(Car car) {
		// In a Duel where one racer has already finished, the destroyed car takes the next finish
		// position; in every other case it takes the last position.
		if(raceType == RaceType.Destruction || raceType == RaceType.Duel) {
			car.Explode();
			car.ToggleInput(false);
			if(raceType == RaceType.Duel && track.FinishedRacerCount() == 1) {
				raceData.SetDestroyed(car.id, track.GetNextFinishPosition(), Timer.time);
			}
			else {
				raceData.SetDestroyed(car.id, track.GetLastFinishPosition(), Timer.time);
			}

			track.SetRacerFinished(car.id);

			// If the player (id 0) is destroyed in a Duel with at most one finisher, opponent 1 is
			// recorded first and the whole race ends; otherwise only the player's race ends.
			if(car.id == 0) {
				ui.SetRaceFinishedText("Destroyed!");
				if(raceType == RaceType.Duel && track.FinishedRacerCount() <= 1) {
					raceData.SetResult(1, 0, Timer.time);
					track.SetRacerFinished(1);
					AllRacersFinished();
				}
				else {
					FinishRace();
				}
			}
			else {
				// Once all opponents are finished, the player is declared the winner and recorded
				// at GetLastFinishPosition.
				if(track.FinishedRacerCount() >= cars.Length - 1) {
					ui.SetRaceFinishedText("You won!");
					cars[0].TogglePlayerControlled(false);
					raceData.SetResult(0, track.GetLastFinishPosition(), Timer.time);
					track.SetRacerFinished(0);
					AllRacersFinished();
				}
			}
		}
	}

	public void RacerFinished(int racerID, float time) {
		// Checkpoint, Destruction and Elimination races record results through their own paths, so
		// crossing the line is ignored for them.
		if(raceType != RaceType.Checkpoints && raceType != RaceType.Destruction && raceType != RaceType.Elimination) {
			raceData.SetResult(racerID, track.GetNextFinishPosition(), time);
			track.SetRacerFinished(racerID);
			// The player finishing ends the race at once; opponents end it only when every car,
			// including the player, has finished.
			if(racerID == 0) {
				cars[0].TogglePlayerControlled(false);
				FinishRace();
			}
			else {
				if(track.FinishedRacerCount() >= cars.Length) {
					AllRacersFinished();
				}
			}
		}
	}

	public void RacerEliminated(int racerID) {
		cars[racerID].ToggleInput(false);
		raceData.SetResult(racerID, track.GetNextFinishPosition(), Timer.time);
		track.SetRacerFinished(racerID);

		PlayerHUD.instance.RacerEliminated(racerID);

		if(racerID == 0) {
			ui.SetRaceFinishedText("Eliminated!");
			FinishRace();
		}
		else {
			// When every opponent is out, the player is the last racer left and takes the next
			// finish position.
			if(track.FinishedRacerCount() >= cars.Length - 1) {
				ui.SetRaceFinishedText("All opponents\nEliminated!");
				cars[0].TogglePlayerControlled(false);
				raceData.SetResult(0, track.GetNextFinishPosition(), Timer.time);
				track.SetRacerFinished(0);
				AllRacersFinished();
			}
		}
	}

	public void CheckpointRaceFinished(int successfulCheckpoints) {
		if(raceType == RaceType.Checkpoints) {
			// The checkpoint count goes where other modes pass a time, and FinishRace later
			// compares it with the track's total checkpoints.
			raceData.SetResult(0, 0, successfulCheckpoints);
			track.SetRacerFinished(0);
			cars[0].TogglePlayerControlled(false);
			FinishRace();
		}
	}

	public void AllRacersFinished() {
		FinishRace();
	}

	public void FinishRace() {
		raceData.SetRemainingPlayerHitPoints(cars[0].hitPoints);

		ui.SetForRaceFinished();
		
		// ForceFinishRace runs three seconds later to leave for the menu.
		this.Reinvoke(ForceFinishRace, 3f);

		MakeRacersInvulnerable();
		
		RaceFinishedEvent.Fire();
		
		// addedGameCount keeps the game count and balance change to once per race even if
		// FinishRace runs several times. A checkpoint race counts as won only when every
		// checkpoint was passed perfectly; other modes require the player's result index to be 0.
		if(!addedGameCount) {
			Global.AddGameCount();

			bool playerWasWinner = false;
			if(raceType == RaceType.Checkpoints) {
				playerWasWinner = raceData.racerResults[0].otherGoalCount == track.GetTotalCheckpoints();
			}
			else {
				playerWasWinner = raceData.GetPlayerResultIndex() == 0;
			}

			if(playerWasWinner) {
				Global.AddGameBalance();
			}
			else {
				Global.RemoveGameBalance();
			}

			addedGameCount = true;
		}
	}

	public void MakeRacersInvulnerable() {
		for(int i = 0;i<cars.Length;i++) {
			cars[i].canReceiveDamage = false;
		}
	}

	public void ForceFinishRace() {
		track.ForceFinishRace();
		// RaceFinished records damage, marks the data finished and calls GoBackToMenu.
		RaceFinished();
	}

	public void RaceFinished() {
		
		raceData.SetPlayerReceivedDamage(cars[0].hasReceivedAnyDamage);

		raceData.SetFinished();

		GoBackToMenu();
	}

	public void StopGame() {
		for(int i = 0; i < cars.Length; i++) {
			cars[i].Stop();
		}
		Timer.instance.Stop();
	}
	
	public void Pause() {
		// The current time scale is saved here so Resume can restore it.
		timescaleBeforePause = Time.timeScale;
		Time.timeScale = 0;
		isPaused = true;
		RacePausedEvent.Fire();
		Timer.instance.Stop();
		for(int i = 0; i < cars.Length; i++) {
			cars[i].Stop();
		}
	}
	
	public void Resume() {
		Time.timeScale = timescaleBeforePause;
		isPaused = false;
		RaceResumedEvent.Fire();
		if(raceStarted) Timer.instance.Run();
		for(int i = 0; i < cars.Length; i++) {
			cars[i].Resume();
		}
	}

	public void RacerUsedSuperBonus(int racerID) {
		track.SuperReset(cars[racerID]);
	}

	public void RacerUsedGoldBonus(int racerID, int amount) {
		if(racerID == 0) {
			RaceData.current.GoldAcquiredByPlayer += amount;
			PlayerHUD.instance.CollectedGold(amount);
		}
	}

	public void RacerUsedExpBonus(int racerID, int amount) {
		if(racerID == 0) {
			RaceData.current.ExpAcquiredByPlayer += amount;
		}
	}

	public void GoBackToMenu() {
		// Leaving an unfinished race goes through ForceFinishRace, whose RaceFinished calls
		// SetFinished and then comes back to this method.
		if(!raceData.isFinished) {
			ForceFinishRace();
		}
		else {
			if(isPaused) {
				// Pause sets the time scale to 0, so it is restored before the menu loads.
				Resume();
			}
			// A race left before FinishRace ran still counts as a played game and as a loss.
			if(!addedGameCount) {
				Global.AddGameCount();
				Global.RemoveGameBalance();
				addedGameCount = true;
			}
			Application.LoadLevelAsync("Menu");
		}
	}

	void OnDestroy() {
		EscapeButtonHandler.Deregister(this);
	}

	public void EscapeButtonAction() {
		ui.EscapeAction();
	}
	
}
