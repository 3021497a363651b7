/*
 * Eliminates the last racer at timed steps once GameController reports the race start. Each step
 * waits its timer plus one second, then calls TrackController.EliminateLastRacer. Steps repeat
 * until racerCount - 1 racers are out, and the race-finished event cancels any pending step.
 */
using UnityEngine;
using System;

public class EliminationControl : MonoBehaviour {
	
	TrackController track;

	int eliminationStep;
	int racerCount;

	/// <summary>
	/// Step timers in seconds; step n reads index n.
	/// </summary>
	int[] eliminationTimers = new int[] {30, 30, 30};

	public static event Action<int> EliminationStepStarted;

	void Awake () {
		GameController.RaceStartedEvent += RaceStarted;
		GameController.RaceFinishedEvent += RaceFinished;
	}

	void Start() {
		track = TrackController.instance;
		racerCount = track.racerCount;
	}

	void OnDestroy () {
		GameController.RaceStartedEvent -= RaceStarted;
		GameController.RaceFinishedEvent -= RaceFinished;
	}

	void RaceStarted() {
		StartEliminationStep();
	}

	void StartEliminationStep() {
		int eta = eliminationTimers[eliminationStep];
		// Elimination fires one second after the announced eta, e.g. 31 s for a 30 s timer.
		this.Invoke(FinishEliminationStep, eta + 1);
		if(EliminationStepStarted != null) {
			EliminationStepStarted(eta);
		}
	}

	void FinishEliminationStep() {
		eliminationStep++;
		track.EliminateLastRacer();
		if(eliminationStep < racerCount - 1) {
			StartEliminationStep();
		}
	}

	void RaceFinished() {
		CancelInvoke();
	}
}
