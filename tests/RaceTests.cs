/*
 * Plays races on the Track1 scene by simulated input through EngineHost, then checks the HUD text,
 * the places and times in RaceData.current and the Global game counters. Load sets up the race and
 * the scene, Start gets past the tutorial and countdown, and Drive or a pressed button moves the
 * player's car. The static accessors read singletons that exist only after a track scene has
 * loaded. Index 0 of Cars is the player, and the tests use the same index as the racer ID in
 * results and track data.
 */
using System.Linq;
using Core;
using UnityEngine;
using Xunit;

/// <summary>The race on the track scene: Classic and Duel, pause and leaving, wrong way and reset, places and laps.</summary>
public class RaceTests : GameTest
{
	static Car[] Cars { get { return GameController.instance.cars; } }
	static TrackController Track { get { return TrackController.instance; } }
	/// <summary>
	/// Ordered by place: Results[0] is the winner and the last entry is the last racer placed.
	/// </summary>
	static RaceResult[] Results { get { return RaceData.current.racerResults; } }

	// The race the menu's Play sets up on the first map of a Ch1 mode, loaded as the loader does.
	static void Load(int mode)
	{
		// Mode 0 is the Classic race with four cars and mode 1 the Duel with two, as the tests
		// below check.
		MapData map = DataManager.Instance.chapterDataManager[0].gameModes[mode].maps[0];
		// RaceData.current is set before the scene loads, so the track plays this race; without it
		// the scene makes its own race, as the last test shows.
		RaceData.CreateForMap(map, map.parent, DataManager.Instance.carDataManager.LastChosen);
		EngineHost.LoadScene("Track1");
		EngineHost.Wait(1f);
	}

	// Past the tutorial (if any) and the countdown, until the cars are released.
	static void Start()
	{
		if(EngineHost.Find("Continue"))
			Tap("Continue");
		// Steps one frame at a time so the test resumes on the first frame of the race, when
		// Timer.time is still 0.
		while(!GameController.instance.raceStarted)
			EngineHost.Step();
	}

	static void Drive()
	{
		EngineHost.Tilt(0.05f);
		// The classic race calls this again after tapping Nitro, so that the throttle is held once
		// more.
		EngineHost.Press(Find("Throttle"));
	}

	static void StepUntilPlayerPlaced()
	{
		// GetPlayerResultIndex is -1 until the player has a result. The 3000-step cap ends the
		// loop if the car never finishes, and the assertions that follow then fail.
		for(int i = 0; i < 3000 && RaceData.current.GetPlayerResultIndex() < 0; i++)
			EngineHost.Step();
	}

	/// <summary>
	/// Takes a button path such as UI/HUD/Reset and looks for it among the visible buttons.
	/// </summary>
	static bool Showing(string button) { return EngineHost.VisibleButtons().Contains(button); }

	[Fact]
	public void ClassicRaceFromTheMenuRecordsThePlayersFinishAndPlacesTheRest()
	{
		Menu();
		foreach(string name in new[] { "Single", "Classic", "Harbor Sprint", "Respray", "Play" })
		{
			Tap(name);
			// The 0.6 s pause after each tap lets the next menu pane open before the following
			// tap.
			EngineHost.Wait(0.6f);
		}
		EngineHost.Wait(2f);
		// The player's car is in the colour resprayed in the menu.
		Assert.Equal(new Color(0, 0, 1, 1), Cars[0].paintRenderers[0].sharedMaterial.color);
		Assert.True(Shows("Tilt the device to steer"));
		Tap("Continue");
		EngineHost.Wait(0.6f);
		// The pre-race camera runs with the HUD hidden, then hands over to the follow camera.
		Assert.False(Shows("Lap: 1/1"));
		Assert.NotNull(EngineHost.Find("UI/Countdown"));
		// 3.2 s covers the countdown. The race is still held afterwards, so Start steps on until
		// raceStarted.
		EngineHost.Wait(3.2f);
		Assert.True(GameController.instance.cam.enabled);
		Assert.Equal("Lap: 1/1", Text("UI/HUD/Lap"));
		Assert.Equal("00:00.00", Text("UI/HUD/Time"));
		Start();

		Drive();
		EngineHost.Wait(9f);
		Assert.Equal("KMH", Text("UI/HUD/Speed/Units"));
		Assert.InRange(int.Parse(Text("UI/HUD/Speed")), 165, 168);
		Tap("Nitro");
		EngineHost.Wait(1f);
		Assert.True(int.Parse(Text("UI/HUD/Speed")) > 170);
		Assert.True(Cars[0].GetComponent<Nitro>().fill < 2f);
		Drive();
		// In the mm:ss.cc format, "00:1" means 10 to 19.99 s have passed.
		Assert.StartsWith("00:1", Text("UI/HUD/Time"));
		Assert.Equal(Cars[0].hitPoints + "/100", Text("UI/HUD/Hitpoints"));
		Assert.Equal("0", Text("UI/HUD/Gold"));

		StepUntilPlayerPlaced();
		float finishTime = Timer.time;
		Assert.Equal(0, RaceData.current.GetPlayerResultIndex());
		Assert.Equal(finishTime, Results[0].time, 1);
		Assert.Equal(finishTime, Track.GetTotalTimeForRacer(0), 1);
		Assert.True(Shows("Race completed"));
		// Once it has finished, the player's car is driven by its AICar component.
		Assert.True(Cars[0].GetComponent<AICar>().enabled);

		// Racers finishing in the next 3 s keep their times; the rest are placed after them.
		EngineHost.Wait(2.9f);
		// Records, 2.9 s after the player finishes, the time of each opponent that has finished by
		// then, with 0 for the rest. The array index is racerID - 1 because it covers IDs 1 to 3.
		float[] finished = Enumerable.Range(1, 3).Select(id => Track.racerDatas[id].finished ? Track.GetTotalTimeForRacer(id) : 0f).ToArray();
		EngineHost.Wait(0.5f);
		Assert.NotNull(EngineHost.Find("Menu"));
		Assert.True(RaceData.current.isFinished);
		// Every racer gets exactly one result, whether it finished or was placed when the race
		// ended.
		Assert.Equal(new[] { 0, 1, 2, 3 }, Results.Select(r => r.racerID).OrderBy(id => id));
		for(int place = 1; place < 4; place++)
		{
			Assert.True(Results[place].time > Results[place - 1].time);
			if(finished[Results[place].racerID - 1] > 0f)
				Assert.Equal(finished[Results[place].racerID - 1], Results[place].time);
		}
		Assert.Equal(1, Global.GameCount);
		// A win adds 1 to GameBalance; the leaving test below shows a loss taking 1 away.
		Assert.Equal(1, Global.GameBalance);
	}

	[Fact]
	public void DestroyingTheDuelOpponentWinsTheRace()
	{
		Load(1);
		Start();
		Assert.Equal(2, Cars.Length);
		// The opponent, nearly wrecked, stands in the player's way.
		Car opponent = Cars[1];
		// With 5 hit points left and held still, the opponent is wrecked by the player driving
		// into it from 20 units behind.
		opponent.hitPoints = 5;
		opponent.ToggleForceStop(true);
		opponent.transform.position = Cars[0].transform.position + Cars[0].transform.forward * 20f;
		EngineHost.Press(Find("Throttle"));
		StepUntilPlayerPlaced();

		Assert.Equal(0, opponent.hitPoints);
		Assert.True(Shows("You won!"));
		Assert.Equal(0, Results[0].racerID);
		Assert.Equal(1, Results[1].racerID);
		// The wrecked opponent takes second place and is marked destroyed, which makes the Duel
		// the player's.
		Assert.True(Results[1].destroyed);
		EngineHost.Wait(3.2f);
		Assert.NotNull(EngineHost.Find("Menu"));
		Assert.Equal(1, Global.GameBalance);
	}

	[Fact]
	public void PauseStopsTheRaceResumeGoesOnAndLeavingPlacesThePlayerLastAsALoss()
	{
		Load(0);
		Tap("Continue");
		EngineHost.Wait(0.6f);
		// A pause in the countdown holds the start; the clock starts with the race.
		Tap("Pause");
		EngineHost.Wait(1f);
		Tap("Resume");
		Start();
		Assert.Equal(0f, Timer.time);
		Drive();
		EngineHost.Wait(3f);

		// Escape opens the same pause window as the Pause button, with the driving controls
		// hidden.
		EngineHost.KeyDown(KeyCode.Escape);
		Assert.True(Showing("UI/PauseWindow/Resume"));
		Assert.False(Showing("UI/Controls/Throttle"));
		float time = Timer.time;
		Vector3 position = Cars[1].transform.position;
		EngineHost.Wait(2f);
		Assert.Equal(time, Timer.time);
		// The clock and the opponent's car stay unchanged over 2 s of paused stepping.
		Assert.Equal(position, Cars[1].transform.position);

		Tap("Resume");
		EngineHost.Wait(1f);
		// After 1 s of play the clock has moved on by at least 0.9 s.
		Assert.True(Timer.time > time + 0.9f);
		Assert.NotEqual(position, Cars[1].transform.position);
		Assert.True(Showing("UI/Controls/Throttle"));

		Tap("Pause");
		Assert.True(Showing("UI/PauseWindow/Menu"));
		Tap("Menu");
		EngineHost.Wait(0.5f);
		Assert.NotNull(EngineHost.Find("Menu"));
		// Leaving from the pause window gives the menu a time scale of 1.
		Assert.Equal(1f, Time.timeScale);
		// The racers still driving are placed first, the player after them.
		Assert.Equal(new[] { 1, 2, 3, 0 }, Results.Select(r => r.racerID));
		Assert.True(Results[3].cancelled);
		Assert.True(RaceData.current.isFinished);
		Assert.Equal(1, Global.GameCount);
		// Leaving counts as a game and as a loss, so GameBalance drops to -1.
		Assert.Equal(-1, Global.GameBalance);
	}

	[Fact]
	public void StandingStillOrDrivingBackwardsOffersAResetOntoTheTrackAhead()
	{
		Load(1);
		Start();
		// Reset is offered after 4 s of standing still, before any wrong-way warning.
		EngineHost.Wait(4f);
		Assert.True(Showing("UI/HUD/Reset"));
		Assert.False(Shows("Wrong way!"));

		EngineHost.Press(Find("Brake"));
		EngineHost.Wait(5f);
		Assert.True(Shows("Wrong way!"));
		Assert.True(Showing("UI/HUD/Reset"));
		EngineHost.Release();

		int nearest = Track.GetNearestPointIndex(Cars[0].transform.position);
		// Reset puts the car three points ahead of the nearest one, wrapping past the end: with
		// nearest at the last index N - 1, the target is (N + 2) % N = 2.
		Transform ahead = Track.points[(nearest + 3) % Track.points.Length];
		Tap("Reset");
		EngineHost.Step(3);
		Assert.Equal(ahead.position, Cars[0].transform.position);
		// The car takes the point's heading, compared to one decimal place.
		Assert.Equal(ahead.eulerAngles.y, Cars[0].transform.eulerAngles.y, 1);
		Assert.False(Shows("Wrong way!"));
	}

	[Fact]
	public void PlacesFollowProgressAlongTheTrackPoints()
	{
		Load(0);
		Vector3[] points = Track.points.Select(p => p.position).ToArray();
		int[] at = { 6, 2, 10, 8 };
		for(int id = 0; id < 4; id++)
			Cars[id].transform.position = points[at[id]];
		EngineHost.Wait(1f);
		// Track points 10, 8, 6 and 2 give racers 2, 3, 0 and 1 places 0 to 3, so the player at
		// point 6 shows "3rd".
		Assert.Equal(new[] { 2, 3, 0, 1 }, Enumerable.Range(0, 4).Select(id => Track.GetRacerPosition(id)));
		Assert.Equal("3rd", Text("UI/HUD/Position"));

		// Between the same two points, the one nearer the next point is ahead.
		Cars[0].transform.position = Vector3.Lerp(points[8], points[9], 0.4f);
		EngineHost.Wait(0.5f);
		Assert.Equal("2nd", Text("UI/HUD/Position"));
		// Racer 3, sitting exactly on point 8, is now behind the player and drops to place 2.
		Assert.Equal(2, Track.GetRacerPosition(3));
	}

	[Fact]
	public void CrossingTheStartLineBackwardsTakesTheLapBackUntilItIsDrivenAgain()
	{
		Load(0);
		Start();
		EngineHost.Press(Find("Brake"));
		EngineHost.Wait(3f);
		// Braking backwards over the start line puts the player on the last track point.
		Assert.Equal(Track.points.Length - 1, Track.GetRacerPointIndex(0));

		EngineHost.Release();
		Drive();
		EngineHost.Wait(8f);
		Assert.InRange(Track.GetRacerPointIndex(0), 1, 5);
		Assert.Equal("Lap: 1/1", Text("UI/HUD/Lap"));
		// Driving forward over the line again only wins back the lap that was lost, so the player
		// has no result yet.
		Assert.Equal(-1, RaceData.current.GetPlayerResultIndex());

		StepUntilPlayerPlaced();
		// The finish comes only after a whole lap has been driven, which takes more than 20 s.
		Assert.True(Timer.time > 20f);
		Assert.Equal(Timer.time, Track.GetTotalTimeForRacer(0), 1);
	}

	[Fact]
	public void TheTrackSceneAlonePlaysAGeneratedRace()
	{
		EngineHost.LoadScene("Track1");
		EngineHost.Wait(1f);
		Assert.Equal(4, Cars.Length);
		// Without CreateForMap, the scene plays a race on the first map of the first Ch1 mode.
		Assert.Same(DataManager.Instance.chapterDataManager[0].gameModes[0].maps[0], RaceData.current.map);
		Assert.Equal("Lap: 1/1", Text("UI/HUD/Lap"));
		Start();
		EngineHost.Wait(2f);
		// The opponents drive off by themselves; the player's car is left out because it has no
		// input.
		Assert.True(Cars.Skip(1).All(car => car.GetComponent<Drivetrain>().velo > 1f));
		Assert.NotEqual("00:00.00", Text("UI/HUD/Time"));
	}
}
