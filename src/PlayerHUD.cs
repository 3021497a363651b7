/*
 * Drives the in-race HUD for one followed car. Init reads the track to decide whether laps are
 * shown and whether the position display or the checkpoint display is used, and SetTarget binds
 * the per-car displays. Update then refreshes time, nitro, speed, hitpoints, position and lap
 * every frame. Update uses timer and track, which only Init assigns, so Init must have run,
 * directly or through SetTarget, before the HUD updates. The reset button is visible while either
 * reset source allows it.
 */
using UnityEngine;

public class PlayerHUD : MonoBehaviour
{
	public static PlayerHUD instance;
	
	public LapDisplay lapDisplay;
	public PositionDisplay positionDisplay;
	public TimeDisplay timeDisplay;
	public NitroDisplay nitroDisplay;
	public SpeedDisplay speedDisplay;
	public CollectedGoldDisplay collectedGoldDisplay;
	public HitpointDisplay hitpointDisplay;
	public CheckpointDisplay checkpointDisplay;
	public EliminationCountdownDisplay eliminationCountdownDisplay;
    public CheckpointCountdownDisplay checkpointCountdownDisplay;
	public WrongWayDisplay wrongWayDisplay;
	public RaceProgressBar raceProgressBar;
	
	private bool initialized;
	
	private int targetID;
	
	private Timer timer;
	
	private TrackController track;
	
	private bool minimapEnabled;
	public GameObject minimap;
	
	private bool shouldShowPosition;
	
	public GameObject resetButton;
	
	private bool resettableByWatcher;
	private bool resettableByTrack;
	
	public void Init()
	{
		instance = this;
		
		timer = Timer.instance;
		track = TrackController.instance;
		
		lapDisplay.Init(track.lapCount);
		
		if (!track.ShouldShowLaps())
			lapDisplay.Hide();
		
		shouldShowPosition = !track.IsCheckpointRace();
		
		if (!shouldShowPosition)
		{
			checkpointDisplay.Init(track.GetTotalCheckpoints());
			checkpointDisplay.Toggle(true);
			positionDisplay.Toggle(false);
		}
		else
		{
			positionDisplay.Init(track.racerCount);
			positionDisplay.Toggle(true);
			checkpointDisplay.Toggle(false);
		}
		
		minimapEnabled = false;
		
		if (minimapEnabled)
			MinimapCam.Create();
		else
			minimap.SetActive(false);
		
		eliminationCountdownDisplay.Init();
		
		initialized = true;
	}
	
	public void SetTarget(Car target)
	{
		// Lazy initialisation lets a target be bound before any explicit Init call.
		if (!initialized)
		{
			Init();
		}
		
		targetID = target.id;
	
		speedDisplay.SetTarget(target.GetComponent<Drivetrain>());
		
		nitroDisplay.SetTarget(target.GetComponent<Nitro>());
		
		hitpointDisplay.SetTarget(target);
		
		collectedGoldDisplay.Refresh();
	}
	
	private void Update()
	{
		timeDisplay.SetTime(timer.FormattedTime);
		
		nitroDisplay.Refresh();
		speedDisplay.Refresh();
		hitpointDisplay.Refresh();
        
        // Position is polled only in non-checkpoint races, because checkpoint races show the
        // checkpoint display instead.
        if (shouldShowPosition)
			positionDisplay.Set(track.GetRacerPosition(targetID));
        
		// The lap is sent every frame, but LapDisplay.Set ignores an unchanged lap, so it only
		// redraws and animates when the lap changes.
		lapDisplay.Set(track.GetRacerDisplayLap(targetID));
	}
	
	public void CollectedGold(int gold)
	{
		collectedGoldDisplay.AddCollected(gold);
	}
	
	public void BestLapAchieved(float time)
	{
	}
	
	public void ShowWrongWay()
	{
		wrongWayDisplay.Toggle(true);
	}
	
	public void HideWrongWay()
	{
		wrongWayDisplay.Toggle(false);
	}
	
	public void ToggleResetButton(bool enable, ResetSourceID id)
	{
		// Each source keeps its own flag. For example, if Track turns off while the watcher is
		// still on, the button stays shown.
		if (id == ResetSourceID.Track)
			resettableByTrack = enable;
		else
			resettableByWatcher = enable;
		
		resetButton.SetActive(resettableByTrack || resettableByWatcher);
	}
	
	private void ResetAction()
	{
		GameController.instance.ResetCar(0);
	}
	
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}
	
	public void RacerEliminated(int racerID)
	{
		raceProgressBar.RemoveRacer(racerID);
	}
}
