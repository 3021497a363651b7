/*
 * Tests the options pane and a race that uses its settings, the reminders scheduled when the app
 * leaves, the rating prompt, and music and sound. NotificationsAndroid.scheduled, BillingAndroid
 * and RatingAndroid.shownCount are static and outlive a test, so tests clear or reset them first.
 * Race loads the Track1 scene on its own, without the race loader, and hands back the player's
 * CarController once the countdown is over.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Options and the race using them, the app's reminders, the rating prompt, music and sounds.</summary>
public class OptionsTests : GameTest
{
	const string Anchor = "Menu/PaneOptions/Anchor/";

	static string[] Labels()
	{
		// Labels come in this order: camera, steering, units.
		return new[] { Text(Anchor + "Camera"), Text(Anchor + "Steering"), Text(Anchor + "Units") };
	}

	// The track scene on its own (the first map, with its tutorial), past the countdown.
	static CarController Race(bool tutorial = true)
	{
		// Two seconds let the tutorial show before Continue dismisses it; six more pass the
		// countdown.
		EngineHost.LoadScene("Track1");
		EngineHost.Wait(2f);
		if (tutorial)
			Tap("Continue");
		EngineHost.Wait(6f);
		return GameController.instance.cars[0].GetComponent<CarController>();
	}

	// Leaves the race through its pause window; the game counts as played.
	static void BackToMenu()
	{
		Tap("UI/Pause");
		Tap("UI/PauseWindow/Menu");
		EngineHost.Wait(2f);
	}

	[Fact]
	public void EachSettingCyclesAtOnceIsSavedOnLeavingAndKeptAfterARestart()
	{
		Menu();
		Go("Settings");
		Assert.Equal(new[] { "Normal", "Tilt", "KMH" }, Labels());
		Tap("Camera");
		Tap("Steering");
		Tap("Units");
		Assert.Equal(new[] { "Immersive", "Buttons", "MPH" }, Labels());
		// Taps change the labels at once, but nothing is written until the pane is left.
		Assert.False(PlayerPrefs.HasKey("CameraMode"));

		Go("Gallery");
		Assert.True(Find(Anchor + "GalleryWindow").activeSelf);
		Go("CloseGallery");
		Assert.Null(EngineHost.Find(Anchor + "GalleryWindow"));

		Go("Back");
		Restart();
		Menu();
		Go("Settings");
		Assert.Equal(new[] { "Immersive", "Buttons", "MPH" }, Labels());
		Tap("Camera");
		Tap("Steering");
		Tap("Units");
		Assert.Equal(new[] { "Normal", "Tilt", "KMH" }, Labels());
	}

	[Fact]
	public void TheRaceFollowsTheChosenCameraUnitsAndSteering()
	{
		Menu();
		CarController player = Race();
		Assert.Equal("KMH", Text("UI/HUD/Speed/Units"));
		// The normal camera sits at a distance of 7.
		Assert.Equal(7f, FollowCamera.instance.distance);
		EngineHost.Tilt(0.3f);
		EngineHost.Step(2);
		// A tilt of 0.3 gives 0.3 / 0.45, about 0.667 of full steer, so 0.45 of tilt would steer
		// fully.
		Assert.Equal(0.3f / 0.45f, player.steer, 3);
		EngineHost.Tilt(0f);

		Restart();
		Menu();
		Go("Settings");
		Tap("Camera");
		Tap("Steering");
		Tap("Units");
		Go("Back");
		player = Race();
		Assert.Equal("MPH", Text("UI/HUD/Speed/Units"));
		Assert.Equal(FollowCamera.instance.immersiveDistance, FollowCamera.instance.distance);
		EngineHost.Tilt(0.3f);
		EngineHost.Step(2);
		// With buttons chosen, tilt no longer steers.
		Assert.Equal(0f, player.steer);
		EngineHost.Press(Find("SteerRight"));
		Assert.Equal(1f, player.steer);
		EngineHost.Release();
		EngineHost.Press(Find("SteerLeft"));
		Assert.Equal(-1f, player.steer);
		EngineHost.Release();

		// The shown speed follows the car's, times 1.24 for miles.
		Drivetrain drivetrain = player.GetComponent<Drivetrain>();
		EngineHost.Press(Find("Throttle"));
		EngineHost.Wait(6f);
		float mph = drivetrain.GetDisplaySpeed() * 1.2430081f;
		// The shown figure may lie up to 16 below or 1 above the converted speed.
		Assert.InRange(int.Parse(Text("UI/HUD/Speed")), mph - 16f, mph + 1f);
		EngineHost.Release();
	}

	[Fact]
	public void TiltCannotBeChosenWhereTheDeviceCannotTilt()
	{
		// Neither sensor is there, so steering starts on Buttons and the tap leaves it there.
		SystemInfo.supportsAccelerometer = SystemInfo.supportsGyroscope = false;
		Menu();
		Go("Settings");
		Assert.Equal("Buttons", Text(Anchor + "Steering"));
		Tap("Steering");
		Assert.Equal("Buttons", Text(Anchor + "Steering"));
	}

	[Fact]
	public void LeavingTheAppSchedulesRemindersAndTimersAndComingBackClearsThem()
	{
		NotificationsAndroid.scheduled.Clear();
		Menu();
		PlayerData.AddReward(new Reward(1000, 0, 0));
		Go("Garage");
		EngineHost.Tap(MenuControl.instance.garagePane.carDisplays[0].gameObject);
		EngineHost.Wait(0.6f);
		Tap("Upgrades");
		Tap("UpgradeSpeed");
		Tap("Confirm");
		// An upgrade with a timer asks for the notification permission.
		Assert.True(Notifications.AskedForNotifs);
		// The reminders asked for here are not scheduled again by the pause.
		EngineHost.Pause();
		Assert.Equal(2, NotificationsAndroid.scheduled.Count(n => n.title == "Long time no see!"));
		EngineHost.Resume();
		// Coming back removes every scheduled reminder.
		Assert.Empty(NotificationsAndroid.scheduled);
		EngineHost.Quit();

		Restart();
		Menu();
		Assert.Empty(NotificationsAndroid.scheduled);
		// The permission was asked for once: an instant upgrade asks nothing and schedules nothing.
		Go("Garage");
		EngineHost.Tap(MenuControl.instance.garagePane.carDisplays[0].gameObject);
		EngineHost.Wait(0.6f);
		Tap("Upgrades");
		Tap("UpgradeHp");
		Tap("Confirm");
		Assert.Empty(NotificationsAndroid.scheduled);

		EngineHost.Pause();
		// The two reminders fall at 17:00 one and two weeks from today.
		DateTime week = DateTime.Today.AddDays(7).AddHours(17);
		Assert.Equal(new[] { week, week.AddDays(7) }, NotificationsAndroid.scheduled.Where(n => n.title == "Long time no see!").Select(n => n.time));
		NotificationsAndroid.Notification upgrade = NotificationsAndroid.scheduled.Single(n => n.title.StartsWith("All your car upgrades"));
		// The upgrade reminder matches the 1 minute timer started a few seconds earlier.
		Assert.InRange((upgrade.time - DateTime.Now).TotalSeconds, 50, 60);
		Assert.Equal(3, NotificationsAndroid.scheduled.Count);

		EngineHost.Resume();
		Assert.Empty(NotificationsAndroid.scheduled);
	}

	[Fact]
	public void ASecondPauseOrAQuitDoesNotScheduleTwice()
	{
		NotificationsAndroid.scheduled.Clear();
		Menu();
		EngineHost.Pause();
		EngineHost.Pause();
		// Two pauses and a quit still leave only the two reminders.
		EngineHost.Quit();
		Assert.Equal(2, NotificationsAndroid.scheduled.Count);
		EngineHost.Resume();
		EngineHost.Pause();
		Assert.Equal(2, NotificationsAndroid.scheduled.Count);
		EngineHost.Resume();
		// However often the app comes and goes, coming back clears every reminder.
		for(int i = 0; i < 13; i++)
		{
			EngineHost.Pause();
			EngineHost.Resume();
		}
		Assert.Empty(NotificationsAndroid.scheduled);
	}

	[Fact]
	public void TheRatingDialogIsShownOnceASessionOnlineAfterAPlayedGame()
	{
		RatingAndroid.shownCount = 0;
		// Offline, a played game shows no rating dialog.
		Application.internetReachability = NetworkReachability.NotReachable;
		Menu();
		Race();
		BackToMenu();
		Assert.Equal(0, RatingAndroid.shownCount);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Race();
		BackToMenu();
		Assert.Equal(1, RatingAndroid.shownCount);
		Race();
		BackToMenu();
		Assert.Equal(1, RatingAndroid.shownCount);
		// Reset so later tests start from zero.
		RatingAndroid.shownCount = 0;
	}

	[Fact]
	public void TheLaunchCounterReachesZeroAndStaysThere()
	{
		RatingAndroid.shownCount = 0;
		// Rate counts launches still to go; each launch takes one off, 2 to 1 to 0, and it stays
		// at 0.
		PlayerPrefs.SetInt("Rate", 2);
		PlayerPrefs.Save();
		var counts = new int[3];
		for (int launch = 0; launch < 3; launch++)
		{
			Restart();
			Menu();
			counts[launch] = PlayerPrefs.GetInt("Rate");
			if (launch == 0)
			{
				// Launches still to go: a played game asks nothing.
				Race();
				BackToMenu();
				Assert.Equal(0, RatingAndroid.shownCount);
			}
			EngineHost.Quit();
		}
		Assert.Equal(new[] { 1, 0, 0 }, counts);
	}

	[Fact]
	public void MusicPlaysTheNextTrackAfterAClipAndWaitsForTheRaceLoader()
	{
		PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		PlayerPrefs.Save();
		Restart();
		Menu();
		AudioSource music = Find("Menu/Music").GetComponent<AudioSource>();
		AudioClip first = music.clip;
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);
		// One second past the first clip's length the next track is playing.
		EngineHost.Wait(first.length + 1.1f);
		Assert.NotEqual(first.name, music.clip.name);
		Assert.True(music.isPlaying);

		Go("Single");
		Go("Classic");
		Go("Harbor Sprint");
		Tap("Play");
		// Step until the track scene's controller exists; its music waits while the loader is
		// visible.
		while (GameController.instance == null)
			EngineHost.Step();
		AudioSource raceMusic = GameController.instance.GetComponent<AudioSource>();
		Assert.True(RaceLoader.IsVisible);
		Assert.False(raceMusic.isPlaying);
		EngineHost.Wait(4f);
		Assert.False(RaceLoader.IsVisible);
		Assert.True(raceMusic.isPlaying);
	}

	[Fact]
	public void ButtonsAndBonusPickupsPlayTheirSoundsAtTheOptionsVolume()
	{
		PlayerPrefs.SetFloat("SoundVolume", 0.25f);
		PlayerPrefs.Save();
		Restart();
		Menu();
		Tap("Settings");
		AudioSource button = SFXManager.Instance.buttonSound;
		Assert.True(button.isPlaying);
		Assert.Equal(0.25f, button.volume);

		MapData bonusMap = DataManager.Instance.chapterDataManager[0].gameModes[0].maps[1];
		// Race data for the second map is set before the scene loads, and no tutorial is tapped
		// through.
		RaceData.CreateForMap(bonusMap, bonusMap.parent, DataManager.Instance.carDataManager.LastChosen);
		Race(false);
		Transform gold = Find("Bonuses1(Clone)/Gold").transform;
		// Putting the player's car on the gold pickup sets off its sound within two steps.
		GameController.instance.cars[0].transform.position = gold.position;
		EngineHost.Step(2);
		Assert.True(SFXManager.Instance.bonusSound.isPlaying);
		Assert.Equal(0.25f, SFXManager.Instance.bonusSound.volume);
	}
}
