using UnityEngine;

/// <summary>
/// Shows final standings and pays the reward once when leaving; CanHide stays false until Back has
/// claimed it.
/// </summary>
public class ResultsPane : Pane {
	public ResultsPaneItem[] resultItems;
	public ResultsPaneReward rewardDisplay;
	
	private Reward reward;
	private bool rewardsClaimed;

	public GameObject congratsObject;
	public TextMesh variableLabel;
	public ResultsGoalTiers goalTiers;
	
	public override void Init() {
		base.Init();
	}
	
	// Initialize the default object values
	protected override void WillShow(){
		base.WillShow();

		// The shop button is hidden while results are up and restored in WillHide.
		PlayerInfoBar.instance.IsShopAllowed = false;

		// If the current race isn't finished, the rows, reward and congrats object keep whatever
		// they showed last.
		if ( RaceData.IsCurrentFinished() ) {
			RaceData rd = RaceData.current;
			
			RaceResult[] results = rd.racerResults;
			
			if (rd.raceType != RaceType.Checkpoints)
			{
				// resultItems needs at least RacerCount entries; results are in finishing order
				// and racerID indexes rd.racers.
				for (int i=0; i < rd.RacerCount; i++)
				{
					RaceResult result = results[i];
					RacePlayerData player = rd.racers[result.racerID];

					// In elimination every racer after first place shows "Eliminated" instead of a
					// time.
					if (rd.raceType == RaceType.Elimination && i !=0)
					{
						resultItems[i].Show(i, player.name, "Eliminated", player.carParams.displayName, player.carParams.power, result.cancelled);
					}
					else 
					{
						// no time means the player destroyed; otherwise player time is set and we show the time
						if( result.destroyed )
						{
							resultItems[i].Show(i, player.name, "Destroyed", player.carParams.displayName, player.carParams.power, result.cancelled);
						}
						else
						{
							resultItems[i].Show(i, player.name, result.time, player.carParams.displayName, player.carParams.power, result.cancelled);
						}
					}
				}
			}
			else
			{
				for (int i=0; i < rd.RacerCount; i++)
				{
					RaceResult result = results[i];
					RacePlayerData player = rd.racers[result.racerID];
					
					resultItems[i].ShowWithGoal(i, player.name, result.otherGoalCount, player.carParams.displayName, player.carParams.power, result.cancelled);
				}
				
				// Set the labels to say checkpoints
				SetLabelsForCheckpoints();
				
				Goal g = rd.map.goal;
				// Checkpoint maps must have at least three goal steps, one per tier label.
				goalTiers.Show(g.steps[0].value.ToString(), 
				               g.steps[1].value.ToString(),
				               g.steps[2].value.ToString());
			}
			
			// Hide any extra
			for (int i=rd.RacerCount; i < resultItems.Length; i++)
			{
				resultItems[i].Hide();
			}
			
			// The reward is kept so Claim pays exactly the amount that was displayed.
			reward = rd.GetTotalReward();
			rewardsClaimed = false;
			rewardDisplay.Set(reward);
			
			SetCongrats(rd);
		}
	}

	private void SetLabelsForCheckpoints()
	{
		variableLabel.text = "Checkpoints";
	}

	private void SetCongrats(RaceData raceData)
	{
		if (raceData.raceType != RaceType.Checkpoints)
		{
			// Racer 0 is the local player; congrats shows only when it finished first.
			bool playerWon = raceData.racerResults[0].racerID == 0;
			congratsObject.SetActive(playerWon);
		}
		else
		{
			congratsObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Claim has no guard of its own; each call marks, cools down, saves and pays again.
	/// </summary>
	private void Claim(){
		RaceData rd = RaceData.current;

		// Mark reward as collected
		rd.MarkRewardAsCollected();

		// Set the Cooldown
		rd.map.StartCooldown();
		
		// Save the map
		rd.map.Save();
		
		// Pay out the player's real rewards
		PlayerData.AddReward(reward);

		// check for any new trophies to award
		AchievementManager am = DataManager.Instance.achievementManager;
		am.CheckForTrophies();
		
		// The no-damage count rises only after the trophy check, so this race's increment is not
		// seen by CheckForTrophies here.
		if ( !RaceData.current.playerReceivedAnyDamage )
			am.IncrementNoDamageRaces();
	}
	
	private void ContinueAction(){
		// If we've just completed a race and an interstitial is ready, hide this pane and do an interstitial
		if( AdManager.IsAnyInterstitialReady() && (AdManager.gameCount + 1) % 2 == 0 ){
			LoaderAdHack.Show();
			
			// Back runs when the ad closes, and Back unsubscribes so a later close doesn't claim
			// again.
			AdManager.OnAdClosed += InterstitialClosed;
			AdManager.CameBackFromGame();
			
			if( AdManager.instance != null ) {
				AdManager.instance.backFromRater = false;
			}
		}
		// Otherwise just back out
		else{
			AdManager.gameCount++;
			
			Back();
		}
	}
	
	// What happens when an interstitial is closed while the results pane is up
	private void InterstitialClosed(){
		Back();
	}
	
	public override bool CanHide () {
		return base.CanHide() && rewardsClaimed;
	}
	
	/// <summary>
	/// When MenuControl wants to leave but CanHide is false, this claims the reward so leaving can
	/// go on.
	/// </summary>
	public override void PrepareToHide(){
		base.PrepareToHide();
		
		Back();
	}
	
	protected override void Back () {
		// First claim all the rewards
		rewardsClaimed = true;
		Claim();
		
		// Then back out as normal
		MenuControl.instance.LeftResults();
		
		AdManager.OnAdClosed -= InterstitialClosed;
		
		LoaderAdHack.Hide();
	}
	
		protected override void WillHide () {
		PlayerInfoBar.instance.IsShopAllowed = true;
		base.WillHide ();
	}
}
