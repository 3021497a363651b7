/*
 * Runs a checkpoint race. Init numbers the checkpoints, subscribes to Checkpoint.PassedEvent and
 * shows the first two. Each pass hides the current checkpoint, shows the next two, counts Perfect
 * passes and broadcasts the count. The race ends when the last checkpoint is passed or when the
 * timeout started by RaceStarted fires, and the finished flag reports to GameController only once.
 * Init must run before RaceStarted, which reads the stored timeout.
 */
using UnityEngine;
using System;

public class CheckpointSet : MonoBehaviour {

	public Checkpoint[] checkpoints;

	int currentCheckpointIndex;

	int successfulCheckpoints;
	public int SuccessfulCheckpoints {
		get {
			return successfulCheckpoints;
		}
	}

	bool finished;

	public static event Action<int> CheckpointsChangedEvent;

	public int CheckpointCount {
		get {
			return checkpoints.Length;
		}
	}
	
	float timeout;

	public void Init(float timeout) {
		currentCheckpointIndex = 0;
		successfulCheckpoints = 0;
		Checkpoint.PassedEvent += CheckpointPassed;
		for(int i = 0; i < checkpoints.Length; i++) {
			checkpoints[i].num = i;
		}
		// Init indexes checkpoints 0 and 1 directly, so the set needs at least two; the player
		// sees the current and the next one.
		checkpoints[0].Toggle(true);
		checkpoints[1].Toggle(true);

		this.timeout = timeout;
	}

	public void RaceStarted() {
		this.Invoke(RaceTimedOut, timeout);
		PlayerHUD.instance.checkpointCountdownDisplay.CountdownFrom((int)timeout);
	}

	public void RaceTimedOut() {
		if(!finished) {
			finished = true;
			GameController.instance.CheckpointRaceFinished(successfulCheckpoints);
		}
	}

	void OnDestroy() {
		Checkpoint.PassedEvent -= CheckpointPassed;
	}

	void CheckpointPassed(int passedIndex, bool success) {
		if(!finished) {
			if(currentCheckpointIndex >= 0) {
				checkpoints[currentCheckpointIndex].Toggle(false);
			}
			
			// The next index comes from the passed checkpoint's num rather than a counter. For
			// example, passing checkpoint 1 while 0 is current hides 0 and shows 2 and 3.
			currentCheckpointIndex = passedIndex + 1;
			
			if(success) {
				successfulCheckpoints++;
			}

			if(currentCheckpointIndex < checkpoints.Length) {
				checkpoints[currentCheckpointIndex].Toggle(true);
			}
			if(currentCheckpointIndex + 1 < checkpoints.Length) {
				checkpoints[currentCheckpointIndex + 1].Toggle(true);
			}
			
			if(CheckpointsChangedEvent != null) {
				CheckpointsChangedEvent(successfulCheckpoints);
			}
			
			// With N checkpoints, passing index N-1 sets the index to N and ends the race.
			if(currentCheckpointIndex == checkpoints.Length) {
				FinalCheckpointPassed();
			}
		}
	}
	
	void FinalCheckpointPassed() {
		finished = true;
		this.CancelInvoke(RaceTimedOut);
		GameController.instance.CheckpointRaceFinished(successfulCheckpoints);
	}
	
}
