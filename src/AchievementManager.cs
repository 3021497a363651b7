/*
 * Tracks the game's achievements by id and stores their flags, plus two running counters, in
 * PlayerPrefs. Init must run first, because it builds the id map from the achievements array and
 * then loads saved state, and every lookup goes through that map. The Check and counter methods
 * compare counts from DataManager, or the counters, against fixed tiers. They call
 * CompleteAchievement for each tier reached, and only a first completion raises
 * AchievementCompleted and saves. Rewards are summed and claimed over completed achievements whose
 * reward is still unclaimed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class AchievementManager : MonoBehaviour {

    #region Variables
    
    /// <summary>
    /// The achievement flag string and the two counters sit under three separate keys and are
    /// stored and read independently.
    /// </summary>
    private const string prefsKey = "Achievs";
    private const string noDamageRacesPrefsKey = "NoDamageRaces";
    private const string goldCollectedPrefsKey = "GoldCollected";
    
	/// <summary>
	/// Written as the first field of the save string and passed to every Achievement.Load.
	/// </summary>
	private const int version = 1;
	
	/// <summary>
	/// '.' separates the version from the entries and the entries from each other; ';' splits an
	/// entry into its numeric id and its flag data.
	/// </summary>
	private const char mainSeparator = '.';
	private const char secondarySeparator = ';';
	
	private Dictionary<AchievementID, Achievement> achievMap;
	
	public Achievement[] achievements;
    
    private int noDamageRacesCount = 0;
    
    private int collectedGold = 0;
    
    #endregion
	
	#region Completed
	
	public static event Action<AchievementID> AchievementCompleted;
    public static event Action AchievementsClaimed;
	
	#endregion
	
	#region Init
	
	public void Init()
	{
		achievMap = new Dictionary<AchievementID, Achievement>();
		
		foreach (var achiev in achievements) 
		{
			achiev.Init();
			// Dictionary.Add throws on a duplicate key, so each achievement in the array needs a
			// distinct id.
			achievMap.Add(achiev.id, achiev);
		};
		
		// Loading after the map is built lets saved entries find their achievements by id.
		Load();
	}
	
	#endregion
	
	#region Interface
	
	public int Count
	{
		get { return achievements.Length; }
	}
    
    public void CheckForCars()
    {
        var carDataManager = DataManager.Instance.carDataManager;
        
        var ownedCount = carDataManager.GetOwnedCarCount();
        
        // Tiers are checked independently, so one call can complete several; for example, 5 owned
        // cars completes both. Repeated calls change nothing, because completed achievements
        // return false from TryCompleting.
        if (ownedCount >= 3) CompleteAchievement(AchievementID.OwnedCars1);
        if (ownedCount >= 5) CompleteAchievement(AchievementID.OwnedCars2);
    }
    
    public void CheckForUpgrades()
    {
        var carDataManager = DataManager.Instance.carDataManager;
        
        var fullUpgradesCount = carDataManager.GetFullyUpgradedCarCount();
        
        if (fullUpgradesCount >= 1) CompleteAchievement(AchievementID.FullyUpgraded1);
        if (fullUpgradesCount >= 3) CompleteAchievement(AchievementID.FullyUpgraded2);
        if (fullUpgradesCount >= 5) CompleteAchievement(AchievementID.FullyUpgraded3);
    }
    
    public void CheckForTrophies()
    {
        var chapterDataManager = DataManager.Instance.chapterDataManager;
        
        var goldCount = chapterDataManager.GetGoldTrophyCount();
        
        // For example, 12 gold trophies completes GoldTrophies1 and GoldTrophies2 but not
        // GoldTrophies3.
        if (goldCount >= 6) CompleteAchievement(AchievementID.GoldTrophies1);
        if (goldCount >= 12) CompleteAchievement(AchievementID.GoldTrophies2);
        if (goldCount >= 24) CompleteAchievement(AchievementID.GoldTrophies3);
    }
    
    public void IncrementNoDamageRaces()
    {
        // The counter only grows here. On the sixth call tiers 1 to 3 are met, and only those not
        // already completed raise events.
        noDamageRacesCount++;
        
        if (noDamageRacesCount >= 1) CompleteAchievement(AchievementID.RacesWithoutDamage1);
        if (noDamageRacesCount >= 3) CompleteAchievement(AchievementID.RacesWithoutDamage2);
        if (noDamageRacesCount >= 6) CompleteAchievement(AchievementID.RacesWithoutDamage3);
        if (noDamageRacesCount >= 12) CompleteAchievement(AchievementID.RacesWithoutDamage4);
        if (noDamageRacesCount >= 24) CompleteAchievement(AchievementID.RacesWithoutDamage5);
        
        // The counter is saved under its own key on every call, separately from the achievement
        // string.
        PlayerPrefs.SetInt(noDamageRacesPrefsKey, noDamageRacesCount);
        PlayerPrefs.Save();
    }
    
    public void AddGoldCollected(int gold)
    {
        collectedGold += gold;
        
        // collectedGold accumulates across calls and sessions; for example, 400000 then 700000
        // reaches 1100000 and completes EarnedGold1.
        if (collectedGold >= 1000000) CompleteAchievement(AchievementID.EarnedGold1);
        if (collectedGold >= 3000000) CompleteAchievement(AchievementID.EarnedGold2);
        
        PlayerPrefs.SetInt(goldCollectedPrefsKey, collectedGold);
        PlayerPrefs.Save();
    }
    
    public void CompleteAchievement(AchievementID achiev)
    {
        // The indexer throws KeyNotFoundException when the id is not in the achievements array,
        // and it fails outright if Init has not run.
        bool firstTry = achievMap[achiev].TryCompleting();
        if (firstTry)
        {
            // The event and Save happen only on the first completion, so re-checks neither
            // re-notify nor re-save.
            if (AchievementCompleted != null) AchievementCompleted(achiev);
            Save();
        }
    }
    
    public Reward GetTotalUnclaimedReward()
    {
        var sum = new Reward();
        
        foreach (var achiev in achievements)
        {
            // Relies on Reward's + operator to accumulate; with nothing unclaimed the result is a
            // fresh Reward().
            if (achiev.completed && !achiev.rewardClaimed) sum += achiev.GetReward();
        }
        
        return sum;
    }
    
    public void MarkRewardsClaimed()
    {
        foreach (var achiev in achievements)
        {
            if (achiev.completed && !achiev.rewardClaimed) achiev.MarkRewardClaimed();
        }
        
        // The event fires and Save runs even when no reward was pending.
        if (AchievementsClaimed != null) AchievementsClaimed();
        Save();
    }
    
    public bool HasAnyUnclaimed()
    {
        var has = false;
        foreach (var achiev in achievements)
        {
            if (achiev.completed && !achiev.rewardClaimed) 
            {
                has = true;
                break;
            }
        }
        
        return has;
    }
	
	#endregion
	
	#region Save/Load
	
	public void Save()
	{
		var builder = new StringBuilder();
		
		builder.Append(version).Append(mainSeparator);
		
		// Entries follow dictionary enumeration order. Load looks each one up by id, so the order
		// does not matter.
		foreach (var kvp in achievMap) 
		{
			// Ids are stored as enum integer values, so renumbering AchievementID would attach
			// saved flags to different achievements.
			builder.Append((int)kvp.Key).Append(secondarySeparator);
			builder.AppendExtended(kvp.Value).Append(mainSeparator);
		}
		
		builder.RemoveLast();
		PlayerPrefs.SetString(prefsKey, builder.ToString());
		PlayerPrefs.Save();
	}
	
	public void Load()
	{
		// GetString returns an empty string for a key that was never saved, which leaves every
		// achievement at its default flags.
		var loadStr = PlayerPrefs.GetString(prefsKey);
		if (!string.IsNullOrEmpty(loadStr))
		{
	        try 
	        {
	            // Any exception ends loading silently, and later entries keep their defaults. An
	            // entry whose id is not numeric or is missing from the map is skipped.
	            var loadSaveSplit = loadStr.Split(mainSeparator);
	            var loadVersion = int.Parse(loadSaveSplit[0]);
	            
	            for (int i = 1; i < loadSaveSplit.Length; i++)
	            {
	                var kvp = loadSaveSplit[i].Split(secondarySeparator);
		            
		            int enumIndex = 0;
		            if (int.TryParse(kvp[0], out enumIndex) && achievMap.ContainsKey((AchievementID)enumIndex))
		            {
		                AchievementID achievEnum = (AchievementID)enumIndex;
		                // kvp[1] holds the flag data written by Achievement.AppendTo.
		                achievMap[achievEnum].Load(loadVersion, kvp[1]);
		            }
	            }
	        }
	        catch (Exception)
	        {
	        }
		}
        
    	// The counters are read even when the achievement string is absent or fails to parse; a
    	// missing key gives 0.
    	collectedGold = PlayerPrefs.GetInt(goldCollectedPrefsKey, 0);
    	noDamageRacesCount = PlayerPrefs.GetInt(noDamageRacesPrefsKey, 0);
	}
	
	#endregion
}
