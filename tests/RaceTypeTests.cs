/*
 * Sets up races on maps looked up by id and drives the player's car mostly by teleporting it with
 * Put, which makes the triggers of rings, bonuses and traffic fire. Each check then reads the HUD,
 * the race results, hit points, nitro fill or the state of track objects. Load plays the pre-race
 * camera, Start steps until the cars are released, and StepUntil waits a bounded number of frames
 * for a condition and fails the test if it never becomes true.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Race types and track items: Checkpoints, Destruction, Elimination, bonuses and traffic.</summary>
public class RaceTypeTests : GameTest
{
	static Car[] Cars { get { return GameController.instance.cars; } }
	static TrackController Track { get { return TrackController.instance; } }
	static RaceResult[] Results { get { return RaceData.current.racerResults; } }

	// The map's race as the menu's Play sets it up, with the pre-race camera played (cars still held).
	static void Load(string id)
	{
		Menu();
		// Searches the maps of every chapter by id; First throws if no map has that id.
		MapData map = DataManager.Instance.chapterDataManager.chapters.SelectMany(c => c.gameModes).SelectMany(m => m.maps).First(m => m.id == id);
		RaceData.CreateForMap(map, map.parent, DataManager.Instance.carDataManager.LastChosen);
		EngineHost.LoadScene("Track1");
		EngineHost.Wait(3.5f);
	}

	static void Start()
	{
		while(!GameController.instance.raceStarted)
			EngineHost.Step();
	}

	// Puts the car at a place anew, so the triggers and cars there see it arrive.
	static void Put(Car car, Vector3 position)
	{
		// Lifting the car 100 units takes it out of any trigger it is in. Stepping once at each
		// position makes the return count as a new arrival, even at the same place.
		car.transform.position = position + Vector3.up * 100f;
		EngineHost.Step();
		car.transform.position = position;
		EngineHost.Step();
	}

	static void StepUntil(System.Func<bool> done, float seconds)
	{
		// Allows 30 steps per second of the limit, so 15 s gives at most 450 steps. The loop stops
		// early once the condition holds.
		for(int i = 0; i < seconds * 30 && !done(); i++)
			EngineHost.Step();
		Assert.True(done());
	}

	static bool Placed(int racerID) { return Results.Any(r => r.racerID == racerID); }

	/// <summary>
	/// Each racer has an indicator on the race progress bar; it is hidden once that racer is
	/// eliminated.
	/// </summary>
	static bool MarkerShown(int racerID) { return PlayerHUD.instance.raceProgressBar.racerIndicators[racerID].gameObject.activeSelf; }

	[Fact]
	public void CheckpointRaceFromTheMenuCountsRingsPassedThroughTheirCentre()
	{
		Menu();
		foreach(string name in new[] { "Single", "Checkpoints", "Ring Rush", "Play" })
		{
			Tap(name);
			EngineHost.Wait(0.6f);
		}
		// GameController.instance is checked first because it does not exist until the track scene
		// has loaded.
		StepUntil(() => GameController.instance && GameController.instance.raceStarted, 10f);
		// Only two rings are active at once, and the count is still two after a ring has been
		// passed.
		Assert.Equal(2, Object.FindObjectsOfType<Checkpoint>().Count(c => c.gameObject.activeSelf));
		Assert.Equal("0/5", Text("UI/HUD/Checkpoints"));
		Assert.Equal("60", Text("UI/HUD/CheckpointTime"));

		EngineHost.Tilt(0.055f);
		EngineHost.Press(Find("Throttle"));
		StepUntil(() => Text("UI/HUD/Checkpoints") == "1/5", 15f);
		Assert.True(Shows("Checkpoint!"));
		// The 60 s ring timer counts down, leaving 48 to 54 s when the first ring is reached.
		Assert.InRange(int.Parse(Text("UI/HUD/CheckpointTime")), 48, 54);
		EngineHost.Wait(1f);
		Assert.Equal(2, Object.FindObjectsOfType<Checkpoint>().Count(c => c.gameObject.activeSelf));
		StepUntil(() => Placed(0), 30f);
		// For this race type, otherGoalCount holds the number of rings passed.
		Assert.Equal(5, Results[0].otherGoalCount);
		Assert.True(Shows("Race completed"));
	}

	[Fact]
	public void SkippedRingStaysMissedAndTheTimeoutEndsTheRaceOnce()
	{
		Load("k1");
		Start();
		Checkpoint[] rings = Object.FindObjectOfType<CheckpointSet>().checkpoints;
		Put(Cars[0], rings[0].transform.position);
		Assert.Equal("1/5", Text("UI/HUD/Checkpoints"));
		// Skipping ring 1 still counts ring 2, and a second later ring 1 is deactivated, so going
		// back to it scores nothing.
		Put(Cars[0], rings[2].transform.position);
		Assert.Equal("2/5", Text("UI/HUD/Checkpoints"));
		EngineHost.Wait(1f);
		Assert.False(rings[1].gameObject.activeSelf);
		Put(Cars[0], rings[1].transform.position);
		// Going through the ring's Fail part, off its centre, shows "Miss!" and scores nothing.
		Put(Cars[0], rings[3].transform.Find("Fail").position);
		Assert.True(Shows("Miss!"));
		Assert.Equal("2/5", Text("UI/HUD/Checkpoints"));

		StepUntil(() => Placed(0), 60f);
		// The race ends when the 60 s timer runs out, with the player's result keeping the 2 rings
		// passed.
		Assert.InRange(Timer.time, 59.5f, 60.5f);
		Assert.Equal(2, Results[0].otherGoalCount);
		Assert.True(Shows("Race completed"));
		Put(Cars[0], rings[4].transform.position);
		EngineHost.Wait(4f);
		// A ring reached after the timeout does not change the result, and the game is counted
		// only once.
		Assert.Equal(2, RaceData.current.racerResults[0].otherGoalCount);
		Assert.True(RaceData.current.isFinished);
		Assert.Equal(1, Core.Global.GameCount);
	}

	[Fact]
	public void DestructionCarsLoseHitPointsInCrashesAndTheDestroyedPlayerFinishesLast()
	{
		Load("x1");
		Start();
		// Track point 6 is where the player meets the other cars and crashes with them.
		Put(Cars[0], Track.points[6].position);
		StepUntil(() => Cars[0].hitPoints < 100, 15f);
		Assert.Contains(Cars.Skip(1), c => c.hitPoints < c.maxHitPoints);
		Assert.Equal(Cars[0].hitPoints + "/100", Text("UI/HUD/Hitpoints"));
		StepUntil(() => Placed(0), 60f);
		Assert.True(Shows("Destroyed!"));
		Assert.Equal(0, Cars[0].hitPoints);
		// The destroyed player is placed last and marked destroyed.
		Assert.Equal(0, Results[3].racerID);
		Assert.True(Results[3].destroyed);
		// Finished racers receive no more damage.
		int[] hitPoints = Cars.Select(c => c.hitPoints).ToArray();
		EngineHost.Wait(2.5f);
		Assert.Equal(hitPoints, Cars.Select(c => c.hitPoints));
	}

	[Fact]
	public void DestructionLastCarStandingWins()
	{
		Load("x1");
		Start();
		// The player cannot be damaged, and every opponent has 1 hit point, so the first crash
		// destroys it.
		Cars[0].canReceiveDamage = false;
		foreach(Car car in Cars.Skip(1))
			car.hitPoints = 1;
		Put(Cars[0], Track.points[6].position);
		StepUntil(() => Placed(0), 30f);
		Assert.True(Shows("You won!"));
		Assert.Equal(0, Results[0].racerID);
		Assert.Equal(100, Cars[0].hitPoints);
		// The player wins with full hit points, and each opponent's result is marked destroyed.
		Assert.All(Results.Skip(1), r => Assert.True(r.destroyed));
	}

	[Fact]
	public void EliminationRemovesTheLastRacerWhenTheCountdownEnds()
	{
		Load("e1");
		Start();
		Assert.Equal("30", Text("UI/HUD/Elimination"));
		// The elimination countdown starts at 30 and reads 20 after 10 s.
		EngineHost.Wait(10.1f);
		Assert.Equal("20", Text("UI/HUD/Elimination"));
		StepUntil(() => Placed(0), 25f);
		// The player never drives, so it is last when the countdown first runs out, about 31 s in,
		// and is placed fourth.
		Assert.InRange(Timer.time, 30.5f, 31.5f);
		Assert.True(Shows("Eliminated!"));
		Assert.Equal(0, Results[3].racerID);
		Assert.False(MarkerShown(0));
		Assert.True(MarkerShown(1));
	}

	[Fact]
	public void EliminationStopsAtTheLastRacer()
	{
		Load("e1");
		Start();
		// The AI drives the player's car, as after the finish.
		Cars[0].TogglePlayerControlled(false);
		StepUntil(() => Placed(0), 100f);
		// Three eliminations, one for each opponent, end the race about 93 s in, with the player
		// the only racer still on the progress bar.
		Assert.InRange(Timer.time, 92.5f, 93.5f);
		Assert.True(Shows("All opponents\nEliminated!"));
		Assert.Equal(0, Results[0].racerID);
		Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(0, 4).Select(MarkerShown));
		EngineHost.Wait(2f);
	}

	[Fact]
	public void BonusesGiveGoldExpRepairNitroAndPlaceAndVanishForThePlayer()
	{
		Load("c2");
		TrackBonusSet set = Object.FindObjectOfType<TrackBonusSet>();
		Car player = Cars[0];
		// Super: the last racer onto the point of the car one place ahead.
		int last = Enumerable.Range(0, 4).First(i => Track.GetRacerPosition(i) == 3);
		int ahead = Enumerable.Range(0, 4).First(i => Track.GetRacerPosition(i) == 2);
		Put(Cars[last], set.superPlacements[0].transform.position);
		Assert.Equal(Track.GetRacerPointIndex(ahead), Track.GetRacerPointIndex(last));
		// The super bonus moves the last racer onto the track point of the car ahead, with
		// matching x to one decimal place.
		Assert.Equal(Track.points[Track.GetRacerPointIndex(ahead)].position.x, Cars[last].transform.position.x, 1);

		Put(player, set.goldPlacements[0].transform.position);
		Assert.Equal("30", Text("UI/HUD/Gold"));
		Assert.Equal(30, RaceData.current.GoldAcquiredByPlayer);
		Put(player, set.expPlacements[0].transform.position);
		Assert.Equal(20, RaceData.current.ExpAcquiredByPlayer);
		player.hitPoints = 50;
		Put(player, set.repairPlacements[0].transform.position);
		// Gold adds 30, exp adds 20 and repair adds 20 hit points (50 to 70).
		Assert.Equal(70, player.hitPoints);
		Nitro nitro = player.GetComponent<Nitro>();
		nitro.fill = 0f;
		TrackBonusPlacement nitroBonus = set.nitroPlacements[0];
		Put(player, nitroBonus.transform.position);
		// Nitro fills the tank to 1. The pickup's model is hidden, with a spark effect spawned
		// under it and the bonus sound playing.
		Assert.Equal(1f, nitro.fill);
		Assert.False(nitroBonus.model.gameObject.activeSelf);
		Assert.NotNull(nitroBonus.transform.Find("Impact_Spark(Clone)"));
		Assert.True(SFXManager.Instance.bonusSound.isPlaying);
	}

	[Fact]
	public void PickupIsTakenOncePerRacerAndNitroComesBackForThePlayer()
	{
		Load("c2");
		TrackBonusSet set = Object.FindObjectOfType<TrackBonusSet>();
		Car player = Cars[0], opponent = Cars[1];
		Vector3 repair = set.repairPlacements[0].transform.position, gold = set.goldPlacements[0].transform.position;
		player.hitPoints = opponent.hitPoints = 50;
		Put(player, repair);
		// A second pass over the same repair or gold bonus gives the player nothing.
		Put(player, repair);
		Put(player, gold);
		Put(player, gold);
		Put(player, Vector3.zero);
		// The opponent can still take the repair and gold the player has already used, since each
		// racer takes a pickup once.
		Put(opponent, repair);
		Put(opponent, repair);
		Put(opponent, gold);
		Assert.Equal(70, player.hitPoints);
		Assert.Equal(70, opponent.hitPoints);
		// The opponent's gold is not counted as gold won by the player.
		Assert.Equal(30, RaceData.current.GoldAcquiredByPlayer);
		Assert.False(set.goldPlacements[0].model.gameObject.activeSelf);

		Nitro nitro = player.GetComponent<Nitro>();
		TrackBonusPlacement nitroBonus = set.nitroPlacements[0];
		nitro.fill = 0f;
		Put(player, nitroBonus.transform.position);
		nitro.fill = 0f;
		Put(player, Vector3.zero);
		Put(player, nitroBonus.transform.position);
		// Re-entering before the nitro bonus comes back leaves the emptied tank at 0.
		Assert.Equal(0f, nitro.fill);
		Put(player, Vector3.zero);
		// The nitro bonus returns for the player within 30 s and fills the tank again.
		EngineHost.Wait(30f);
		Assert.True(nitroBonus.model.gameObject.activeSelf);
		Put(player, nitroBonus.transform.position);
		Assert.Equal(1f, nitro.fill);
	}

	[Fact]
	public void TrafficDrivesItsLaneUntilACarHitsIt()
	{
		Load("c3");
		// Sorted so that the car driving forward comes first, then the one driving the other way.
		TrackMovingObject[] traffic = Object.FindObjectsOfType<TrackMovingObject>().OrderBy(t => t.forward ? 0 : 1).ToArray();
		Assert.Equal(new[] { true, false }, traffic.Select(t => t.forward));
		int[] from = traffic.Select(t => t.currentPointNum).ToArray();
		EngineHost.Wait(5f);
		// The lane has 24 points, and + 24 handles the wrap: going from point 22 to point 1 gives
		// (1 - 22 + 24) % 24 = 3 points moved.
		Assert.InRange((traffic[0].currentPointNum - from[0] + 24) % 24, 1, 4);
		Assert.InRange((from[1] - traffic[1].currentPointNum + 24) % 24, 1, 4);

		// A car put onto the first traffic car stops it, while the other one keeps driving.
		Put(Cars[0], traffic[0].transform.position);
		Vector3 stopped = traffic[0].transform.position, moving = traffic[1].transform.position;
		EngineHost.Wait(1f);
		Assert.Equal(stopped, traffic[0].transform.position);
		Assert.NotEqual(moving, traffic[1].transform.position);
	}
}
