/*
 * Keeps one car's persistent state: ownership and unlock flags, the player's current hit points, a
 * wall-clock repair timer, stat upgrade properties and the chosen color. It also builds CarParams
 * snapshots from that state. Load must run before the stat lookups, because it calls Init, which
 * fills the upgradables map. State is saved as one ';'-separated string under saveKey, and most
 * mutators save immediately. Refresh, called at the end of loading, finishes an expired repair
 * and, unless told not to, settles pending upgrades and re-checks upgrade achievements.
 */
using UnityEngine;
using System;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A value snapshot of a car at one upgrade state, filled by CarData's GetCurrentParams and
/// GetRandomParams; power defaults to 0 when omitted.
/// </summary>
public struct CarParams
{
    public string prefabName;
    public string displayName;
    
    public CarData data;
    
    public int power;
    
    public int currentHitPoints;
    public int hitPoints;
    public DrivetrainParams dtParams;
    public NitroParams nitroParams;
    public int upgradeCount;
    public Color color;
    
    public CarParams(CarData data, string prefabName, string displayName, 
        int hitPoints, int currentHitPoints, DrivetrainParams dtParams, NitroParams nitroParams, int upgradeCount,
        Color color, int power = 0)
    {
        this.data = data;
        this.prefabName = prefabName;
        this.displayName = displayName;
        
        this.hitPoints = hitPoints;
        this.currentHitPoints = currentHitPoints;
        this.dtParams = dtParams;
        this.nitroParams = nitroParams;
        this.upgradeCount = upgradeCount;
        this.color = color;
        this.power = power;
    }
}

[Serializable]
public class CarUpgradeLevels
{
    public int hp;
    public int speed;
    public int accel;
    public int nitroPower;
    public int nitroTanks;
    
    /// <summary>
    /// Total of the five levels; for example, hp 2, speed 3, accel 1, nitroPower 0 and nitroTanks 1
    /// give 7.
    /// </summary>
    public int Count
    {
        get { return hp + speed + accel + nitroPower + nitroTanks; }
    }
}

public class CarData : MonoBehaviour {
    
    #region Public Variables
    
    /// <summary>
    /// Field separator of the save string. Load reads fields by position, in the order
    /// GetSaveString writes them.
    /// </summary>
    private const char saveSeparator = ';';
    private const int saveVersion = 1;
    
    // @category General
    
    public CarModel model;
    
    public string displayName;
    
    public string prefabPath;
    
    public string picPath;
    
    public string saveKey;
    
    public bool isOwned;
    public bool isNew;
    
    public Price buyCost;
    
    public bool isUnlocked;
    public int unlockLevel;
    public Price unlockCost;
    
    /// <summary>
    /// The timer is based on DateTime.Now, so it keeps counting while the game is closed.
    /// repairDelayActive decides whether the end time means anything.
    /// </summary>
    private bool repairDelayActive;
    private DateTime repairDelayEndTime;
    
    public int repairMinutes;
    public int repairSkipVIPs;
    
    // @category Stats
    
    public int basePower;
    
    public IntDataProperty hitPoints;
    
    /// <summary>
    /// The player's damaged hit points, held between 0 and the hit point value; reaching zero
    /// starts a repair.
    /// </summary>
    public int currentHitPointsForPlayer;
    
    public DrivetrainData dtData;
    public NitroData nitroData;
    
    /// <summary>
    /// Built once by Init and null until Load has run, so GetStatData and CanUpgradeStat need a
    /// prior Load.
    /// </summary>
    public Dictionary<CarStatType, DataProperty> upgradables;
    
    // @category Colors
    
    public Color[] colors;
    
    public Color[] menuColors;
    
    public int playerColorIndex;
    #endregion
    
    #region Private Variables
    
    private bool initialized = false;
    
    #endregion
    
    #region Properties
    
    public int RepairDelay 
    {
        get 
        {
            // Seconds until the end time, floored and never negative; for example, an end 90.7 s
            // ahead gives 90, and a past end gives 0.
            var secondsLeft = Mathf.Clamp((float)(repairDelayEndTime - DateTime.Now).TotalSeconds, 0, int.MaxValue);
            return Mathf.FloorToInt(secondsLeft);
        }
        // Setting stores an absolute end time, so a value of 0 makes the delay end now.
        set { repairDelayEndTime = DateTime.Now.AddSeconds(value); }
    }
    
    #endregion
    
    #region Initialization
    
    void Init()
    {
        // The guard keeps the map from being rebuilt when both Load paths call Init.
        if (initialized) return;
        
        upgradables = new Dictionary<CarStatType, DataProperty>()
        {
            { CarStatType.HitPoints,    hitPoints               },
            { CarStatType.Acceleration, dtData.accelTime        },
            { CarStatType.MaxSpeed,     dtData.maxSpeed         },
            { CarStatType.NitroSpeed,   nitroData.maxSpeed      },
            { CarStatType.NitroAmount,  nitroData.tanks       },
        };
        
        initialized = true;
    }
    
    #endregion
    
    #region Save/Refresh
    
    public void Refresh(bool shouldCheckUpgrades = true)
    {
        // repair delay finished
        if (HasRepairDelay() && RepairDelay < 1)
        {
            // Reached when RepairDelay is below 1, meaning the end time has passed; finishing
            // restores full hit points and saves.
            FinishRepair();
        }
        
        // upgrade delays finished
        if (shouldCheckUpgrades) CheckUpgrades();
    }
    
    #endregion
    
    #region General Stat Interface
    
    public DataProperty GetStatData(CarStatType statType)
    {
        return upgradables[statType];
    }
    
    public bool CanUpgradeStat(CarStatType statType)
    {
        return upgradables[statType].HasNextLevel;
    }
    
    public bool IsUnlocked
    {
        get {return isUnlocked;}
    }
    
    public bool IsOwned
    {
        get { return isOwned; }
    }
    
    #endregion
    
    #region Health/Repair Interface
    
    public bool HasUpgradeDelay()
    {
        return LongestUpgradeDelay > 0;
    }
    
    public bool HasRepairDelay()
    {
        return repairDelayActive;
    }
    
    /// <summary>
    /// Returns the smaller of the two delays that are still running, or 0 when neither is; for
    /// example, upgrade 300 s and repair 120 s give 120, while upgrade 0 and repair 50 give 50.
    /// </summary>
    public int GetShorterDelay()
    {
        var upgradeDelay = LongestUpgradeDelay;
        var repairDelay = RepairDelay;
        
        if (upgradeDelay > 0 && repairDelay > 0) return Math.Min(upgradeDelay, repairDelay);
        else if (upgradeDelay > 0) return upgradeDelay;
        else if (repairDelay > 0) return repairDelay;
        return 0;
    }
    
    public int RemainingPlayerHitpoints
    {
        get { return currentHitPointsForPlayer; }
        set 
        {
            // Clamped to the current hit point value; for example, with 100 max, setting -20
            // stores 0, which starts a repair unless one is already active. StartRepair saves by
            // itself, so only the other branch calls Save.
            currentHitPointsForPlayer = Mathf.Clamp(value, 0, hitPoints.CurrentValue);
            if (currentHitPointsForPlayer == 0 && !HasRepairDelay()) StartRepair();
            else Save();
        }
    }
    
    public bool HasAnythingToRepair()
    {
        return hitPoints.CurrentValue > currentHitPointsForPlayer;
    }

    public bool CanRepair()
    {
        return isOwned && HasAnythingToRepair() && !HasRepairDelay();
    }
    
    public Price GetRepairPrice()
    {
        // Scales a 1500 gold base by the missing fraction; for example, 25 of 100 hit points left
        // gives a factor of 0.75 and a price of 1125 gold.
        return Price.WithGold(Mathf.FloorToInt(1500f * GetHPFactor()));
    }
    
    public int GetRepairTime()
    {
        // Applies the same factor to repairMinutes in seconds; for example, 10 minutes at factor
        // 0.75 gives 450 s, and a wrecked car at factor 1 waits the full 600 s.
        return Mathf.FloorToInt(repairMinutes * 60 * GetHPFactor());
    }
    
    private int GetMissingHP()
    {
        return hitPoints.CurrentValue - currentHitPointsForPlayer;
    }
    
    private float GetHPFactor()
    {
        // The fraction of hit points missing: 0 at full health and 1 at zero. The float cast keeps
        // the division from truncating.
        return 1 - (float)(currentHitPointsForPlayer) / hitPoints.CurrentValue;
    }
    
    public void SetPlayerHPToMax()
    {
        // This method does not save by itself; only the FinishRepair branch saves, so callers save
        // afterwards when no repair was active.
        currentHitPointsForPlayer = hitPoints.CurrentValue;
        if (HasRepairDelay()) FinishRepair();
    }
    
    public Price GetRepairSkipPrice()
    {
        // Rounded up, so any damage costs at least one unit when repairSkipVIPs is positive; for
        // example, 5 at factor 0.75 gives 3.75, which becomes 4.
        return Price.WithVip(Mathf.CeilToInt(repairSkipVIPs * GetHPFactor()));
    }
    
    public int GetCurrentPower()
    {
        // Base power plus each stat's contribution at its current level; GetMaxPower sums the same
        // stats at their maximum.
        return basePower
            + hitPoints.CurrentPower
            + dtData.accelTime.CurrentPower
            + dtData.maxSpeed.CurrentPower
            + nitroData.tanks.CurrentPower
            + nitroData.maxSpeed.CurrentPower;
    }
    
    public int GetMaxPower()
    {
        return basePower
            + hitPoints.MaxPower
            + dtData.accelTime.MaxPower
            + dtData.maxSpeed.MaxPower
            + nitroData.tanks.MaxPower
            + nitroData.maxSpeed.MaxPower;
    }
    
    public void StartRepair()
    {
        // The length comes from the current damage, so reaching zero hit points gives the full
        // repair time.
        SetRepairDelay(GetRepairTime());
    }
    
    private void SetRepairDelay(int seconds)
    {
        // The flag is set before the time, so GetSaveString writes the end ticks rather than 0.
        repairDelayActive = true;
        RepairDelay = seconds;
        Save();
    }
    
    public void FinishRepair()
    {
        // Hit points are restored only when a repair was running; the flag and end time are
        // cleared either way.
        if (repairDelayActive)
        {
            currentHitPointsForPlayer = hitPoints.CurrentValue;
        }
        repairDelayActive = false;
        RepairDelay = 0;
        Save();
    }
    
    #endregion
    
    #region Buying/Unlocking Interface
    
    public void Unlock()
    {
        isUnlocked = true;
        // A car with no buy price is bought at once. Buy saves, so Save is needed only in the
        // other branch.
        if (buyCost.HasNoPrices()) Buy();
        else Save();
    }
    
    public void Buy()
    {
        isOwned = true;
        isNew = true;
        // Saved before notifying, so the achievement car count check and the promo pack manager
        // run after ownership is stored.
        Save();
        DataManager.Instance.achievementManager.CheckForCars();
        DataManager.Instance.promoPackManager.CarBought(model);
    }
    
    public bool CanAutoUnlock(int playerLevel)
    {
        // An unlockLevel of -1 never auto-unlocks. Otherwise the result is true once the player
        // level reaches it; for example, unlockLevel 5 is met at level 5 but not at level 4.
        return unlockLevel != -1 && !(unlockLevel > playerLevel);
    }
    
    #endregion
    
    #region Interfacing Methods
    
    private int GetUpgradeCount()
    {
        // Counts hit point levels too, while GetRelevantUpgradeCount leaves them out.
        return hitPoints.currLevel + dtData.GetUpgradeCount() + nitroData.GetUpgradeCount();
    }
    
    public int GetRelevantUpgradeCount()
    {
        return dtData.GetUpgradeCount() + nitroData.GetUpgradeCount();
    }
    
    public int GetLevel()
    {
        return DataManager.Instance.carDataManager.GetLevelByCarModel(model);
    }
    
    public CarParams GetCurrentParams()
    {
        return new CarParams(this, prefabPath, displayName, 
                    hitPoints.CurrentValue, currentHitPointsForPlayer, 
                    dtData.GetCurrentParams(), nitroData.GetCurrentParams(),
                    GetUpgradeCount(), CurrentPlayerColor, GetCurrentPower());
    }
    
    // Get something fake to show in selection
    public CarParams GetRandomParams()
    {
        // Random.Range with ints excludes the upper bound, so the shown upgrade count runs from 0
        // to 23. A random entry of colors is used when any exist.
        return new CarParams(this, prefabPath, displayName, 
                    hitPoints.CurrentValue, currentHitPointsForPlayer, 
                    dtData.GetCurrentParams(), nitroData.GetCurrentParams(), UnityEngine.Random.Range(0, 24),
                    HasColors() ? colors[UnityEngine.Random.Range(0, colors.Length)] : Color.white, GetCurrentPower());
    }
    
    public CarParams GetRandomParams(CarUpgradeLevels upgradeLevels)
    {
        // Power is summed from the given levels rather than the car's own; speed maps to maxSpeed
        // and accel maps to accelTime.
        var power = basePower
            + hitPoints.GetPowerForLevel(upgradeLevels.hp)
            + dtData.maxSpeed.GetPowerForLevel(upgradeLevels.speed)
            + dtData.accelTime.GetPowerForLevel(upgradeLevels.accel)
            + nitroData.maxSpeed.GetPowerForLevel(upgradeLevels.nitroPower)
            + nitroData.tanks.GetPowerForLevel(upgradeLevels.nitroTanks);
        
        // Both hit point arguments get the level's value, so the snapshot is at full health.
        return new CarParams(this, prefabPath, displayName, 
                    hitPoints.GetValueForLevel(upgradeLevels.hp), hitPoints.GetValueForLevel(upgradeLevels.hp), 
                    dtData.GetParams(upgradeLevels), nitroData.GetParams(upgradeLevels), UnityEngine.Random.Range(0, 24),
                    HasColors() ? colors[UnityEngine.Random.Range(0, colors.Length)] : Color.white, power);
    }

    public CarParams GetRandomParams(int upgradeCount)
    {
        int remainingUpgrades = upgradeCount;
        
        int hpLvl = 0;
        
        // Half the budget goes to the drivetrain, capped at its maximum; the remainder goes to
        // nitro, also capped; whatever is left goes to hit points without a cap. For example, 10
        // upgrades with maxima 8 and 3 give drivetrain 5, nitro 3 and hit points 2.
        int dtLvl = Mathf.Clamp(remainingUpgrades / 2, 0, dtData.GetMaxUpgradeCount());
        remainingUpgrades -= dtLvl;
        
        int nitroLvl = Mathf.Clamp(remainingUpgrades, 0, nitroData.GetMaxUpgradeCount());
        remainingUpgrades -= nitroLvl;
        
        hpLvl = remainingUpgrades;
        
        // No power argument is passed, so power stays 0 in this snapshot.
        CarParams toRet = new CarParams(this, prefabPath, displayName, 
                    hitPoints.GetValueForLevel(hpLvl), hitPoints.GetValueForLevel(hpLvl), 
                    dtData.GetRandomParams(dtLvl), nitroData.GetRandomParams(nitroLvl), upgradeCount,
                    HasColors() ? colors[UnityEngine.Random.Range(0, colors.Length)] : Color.white);
        
        return toRet;
    }
    
    #endregion
    
    #region Save/Load
    
    // Load
    public void Load(string loadedString)
    {
        // make sure our stats structures have our data structures connected
        // since we might load before we ever asked for those structures
        Init();
        
        // Fields by position: 0 version, 1 owned, 2 unlocked, 3 repair end ticks or 0, 4 hit point
        // property, 5 current hit points, 6 drivetrain, 7 nitro, 8 color index, 9 isNew.
        string[] loadArr = loadedString.Split(saveSeparator);
        
        int loadVersion = int.Parse(loadArr[0]);
        
        isOwned = (loadArr[1] == "1");
        isUnlocked = (loadArr[2] == "1");
        
        repairDelayActive = (loadArr[3] != "0");
        // A nonzero field 3 is read as DateTime ticks. With no repair, the end time is set to now,
        // so RepairDelay reads 0.
        repairDelayEndTime = repairDelayActive ? new DateTime(long.Parse(loadArr[3])) : DateTime.Now;
        
        hitPoints.Load(loadArr[4]);
        currentHitPointsForPlayer = Mathf.Clamp(
            int.Parse(loadArr[5]), 0, hitPoints.MaxValue);
        
        dtData.Load(loadArr[6], loadVersion);
        nitroData.Load(loadArr[7], loadVersion);
        
        // A saved index outside the colors array is pulled back into its bounds.
        playerColorIndex = Mathf.Clamp(int.Parse(loadArr[8]), 0, colors.Length - 1);
        
        // Field 9 is optional; a shorter string leaves isNew unchanged.
        if (loadArr.Length > 9) isNew = loadArr[9] == "1";
        
        // Finishes a repair whose time ran out while the game was closed, which also saves;
        // upgrade checks are skipped here.
        Refresh(false);
    }
    
    public void Load()
    {
        Init();
        
        // Parse failures are discarded. Fields assigned before the failure keep their loaded
        // values, and the rest keep their current ones.
        try
        {
            var loadString = PlayerPrefs.GetString(saveKey);
            if (!string.IsNullOrEmpty(loadString))
            {
                Load(loadString);
            }
        }
        catch (Exception)
        {
        }
    }
    
    public string GetSaveString()
    {
        var builder = new StringBuilder();
        
        builder.Append(saveVersion).Append(saveSeparator);
        
        builder.Append(isOwned.ToBit()).Append(saveSeparator);
        
        builder.Append(isUnlocked.ToBit()).Append(saveSeparator);
        // Writes the end ticks only while a repair is active and 0 otherwise, which Load reads as
        // no repair.
        builder.Append(HasRepairDelay() ? repairDelayEndTime.Ticks : 0).Append(saveSeparator);
        
        builder.AppendExtended(hitPoints).Append(saveSeparator);
        builder.Append(currentHitPointsForPlayer).Append(saveSeparator);
        
        builder.AppendExtended(dtData).Append(saveSeparator);
        builder.AppendExtended(nitroData).Append(saveSeparator);
        
        builder.Append(playerColorIndex).Append(saveSeparator);
        
        // The last field has no trailing separator, matching Load's optional field 9.
        builder.Append(isNew.ToBit());
        
        return builder.ToString();
    }
    
    // Save
    public void Save(bool savePrefs = true)
    {
        string toSave = GetSaveString();
        PlayerPrefs.SetString(saveKey, toSave);
        
        // Passing false writes the key without flushing, so several writes can share one later
        // PlayerPrefs.Save.
        if (savePrefs) PlayerPrefs.Save();
    }
    
    #endregion
    
    #region Checks
    
    public void ForceCheckAchievs()
    {
        DataManager.Instance.achievementManager.CheckForUpgrades();
    }
    
    private void CheckUpgrades()
    {
        // The single | evaluates all three operands, so dtData and nitroData both run their checks
        // even when an earlier operand is true.
        var hasUpgraded = hitPoints.IsUpgradeFinishPending()
                | dtData.CheckUpgrades()
                | nitroData.CheckUpgrades();
        // A pending hit point upgrade is finished here, and the player's hit points are refilled
        // to the new value.
        if (hitPoints.IsUpgradeFinishPending()) 
        {
            hitPoints.FinishUpgrade();
            SetPlayerHPToMax();
        }
        
        if (hasUpgraded)
        {
            DataManager.Instance.achievementManager.CheckForUpgrades();
            Save();
        }
    }
    
    public int LongestUpgradeDelay
    {
        get
        {
            // The largest remaining upgrade time among hit points, drivetrain and nitro.
            return Mathf.Max(
                hitPoints.UpgradeSecondsLeft,
                dtData.LongestUpgradeDelay,
                nitroData.LongestUpgradeDelay);
        }
    }
    
    public bool IsFullyUpgraded()
    {
        // Hit points are not counted, and an unowned car never counts as fully upgraded.
        return isOwned && dtData.IsFullyUpgraded() && nitroData.IsFullyUpgraded();
    }
    
    #endregion
    
    #region Colors
    
    public void CycleColorForward()
    {
        playerColorIndex++;
        // Wraps to 0; for example, with 4 colors, index 3 moves to 0. Unowned cars change color
        // without saving.
        if (playerColorIndex >= colors.Length) playerColorIndex = 0;
        
        if (isOwned) Save();
    }
    
    public Color CurrentPlayerColor
    {
        get 
        { 
            return HasColors() ? colors[playerColorIndex] : Color.white;
        }
    }
    
    public Color CurrentPlayerMenuColor
    {
        get 
        { 
            // Uses the same index as colors, so menuColors needs at least as many entries.
            return HasColors() ? menuColors[playerColorIndex] : Color.white;
        }
    }
    
    public void SetNotNew()
    {
        isNew = false;
        Save();
    }
    
    public bool HasColors()
    {
        return colors != null && colors.Length > 0;
    }
    
    #endregion
}
