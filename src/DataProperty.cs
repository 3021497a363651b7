/*
 * Represents one upgradeable stat as parallel per-level arrays of cost, value, upgrade time and
 * power, indexed by currLevel. The Next* accessors clamp to the last entry, so at max level they
 * repeat the final value instead of throwing. Upgrades are timed: StartUpgrade records an end time
 * from the next level's delay, callers poll IsUpgradeFinishPending, and FinishUpgrade advances the
 * level. Each property saves as "level|ticks", where 0 ticks means no upgrade is running.
 */
using UnityEngine;
using System;
using System.Text;

[Serializable]
public class DataProperty : IAppendable
{
	private const char saveSeparator = '|';

   	/// <summary>
   	/// Each array needs an entry for every level; LevelCount and HasNextLevel read only
   	/// levelValues.
   	/// </summary>
   	public int[] levelCosts = new int[1];
   	public int[] levelValues = new int[1];
   	public int[] levelUpgradeTimes = new int[1];
	public int[] levelPower = new int[1];

   	public int currLevel;
   	private bool isUpgrading;
   	private DateTime upgradeEndTime;

    public bool HasLevels { get { return levelValues.Length > 1; } }
    public bool HasNextLevel { get { return currLevel+1 < levelValues.Length; } }
    public int LevelCount { get { return levelValues.Length; } }
   	public int CurrentValue { get { return levelValues[currLevel]; } }
    /// <summary>
    /// Divides by Factor and rounds to hundredths: a raw 1234 with Factor 100 gives 12.34.
    /// </summary>
    public float CurrentFloatValue { get { return RoundToCentesimal(levelValues[currLevel] / Factor); } }
	public int CurrentPower { get { return levelPower[currLevel]; } }
    public int NextValue { get { return levelValues[Mathf.Clamp(currLevel+1, 0, levelValues.Length-1)];} }
    public float NextFloatValue { get { return RoundToCentesimal(levelValues[Mathf.Clamp(currLevel+1, 0, levelValues.Length-1)] / Factor); } }
    public int MaxValue { get { return levelValues[levelValues.Length-1]; } }
    public float MaxFloatValue { get { return RoundToCentesimal(levelValues[levelValues.Length-1] / Factor); } }
	public int MaxPower { get { return levelPower[levelPower.Length-1]; } }
   	public int NextCost { get { return levelCosts[Mathf.Clamp(currLevel+1, 0, levelCosts.Length-1)]; } }
   	/// <summary>
   	/// One skip unit per two minutes of delay, rounded up: 300 s is 5 min, so 2.5 rounds up to 3.
   	/// </summary>
   	public int NextSkipCost { get { return Mathf.CeilToInt(NextDelay/60f/2f); } }
   	public int NextDelay { get { return levelUpgradeTimes[Mathf.Clamp(currLevel+1, 0, levelUpgradeTimes.Length-1)]; } }
    public int NextPower { get { return levelPower[Mathf.Clamp(currLevel+1, 0, levelPower.Length-1)]; } }
    /// <summary>
    /// Max(…, 1) keeps a single-level property from dividing by zero; with 4 levels at currLevel 2
    /// the result is 2/3.
    /// </summary>
    public float Progress { get { return (float)currLevel / (float)(Mathf.Max(levelValues.Length-1, 1)); } }
	public float NextProgress { get { return Mathf.Clamp01((float)(currLevel+1) / (float)(Mathf.Max(levelValues.Length-1, 1))); } }
    public float ParamToCurrentFactor(float param) { return param / CurrentValue; }

	protected float RoundToCentesimal(float val)
	{
		return Mathf.RoundToInt(val * 100f) / 100f;
	}

    public virtual string ParamToCurrentString(int param, string suffix = null)
    {
        // A null suffix adds nothing when concatenated, so the default prints e.g. "5/8".
        return param + suffix + "/" + CurrentValue + suffix;
    }

    public virtual string ParamToNextString(int param, string suffix = null)
    {
        return param + suffix + "/" + NextValue + suffix;
    }

    public virtual string CurrentToMaxString(string suffix = null)
    {
        return CurrentValue + "/" + MaxValue + suffix;
    }

    public virtual string ValueString(string suffix = null)
    {
        return "" + CurrentValue + suffix;
    }

    public virtual string NextValueString(string suffix = null)
    {
        return "" + NextValue + suffix;
    }

    public virtual string MaxValueString(string suffix = null)
    {
        return "" + MaxValue + suffix;
    }

    protected virtual float Factor { get { return 1.0f; } } //1.0f enables more convenient code, but won't be used to extract e.g integers

	public int GetValueForLevel(int level)
	{
		return levelValues[level];
	}

	public float GetFloatValueForLevel(int level)
	{
		return levelValues[level] / Factor;
	}

	public int GetPowerForLevel(int level)
	{
		return levelPower[level];
	}

	public void StartUpgrade()
	{
		// Only starts the timer and does not check HasNextLevel; the level changes only in
		// FinishUpgrade.
		this.isUpgrading = true;
		this.upgradeEndTime = DateTime.Now.AddSeconds(NextDelay);
	}

	public void FinishUpgrade()
	{
		this.isUpgrading = false;
		this.upgradeEndTime = DateTime.Now;
		// Advances the level without checking the timer, so callers check IsUpgradeFinishPending
		// first.
		this.currLevel++;
	}

	public int UpgradeSecondsLeft
	{
		get {
			// Clamped at zero, so an end time already in the past reads as 0 seconds left.
			float secondsLeft = Mathf.Clamp((float)(this.upgradeEndTime - DateTime.Now).TotalSeconds, 0, int.MaxValue);
			return Mathf.FloorToInt(secondsLeft);
		}
	}

	public bool IsUpgrading()
	{
		return this.isUpgrading;
	}

	public bool IsUpgradeFinishPending()
	{
		return this.isUpgrading && UpgradeSecondsLeft <= 0;
	}

	public StringBuilder AppendTo(StringBuilder builder)
	{
		// Writes e.g. "3|0" when idle or "3|<end ticks>" while upgrading.
		builder.Append(this.currLevel)
			.Append(saveSeparator)
			.Append(isUpgrading ? this.upgradeEndTime.Ticks : 0);
		return builder;
	}

	public void Load(string saveString)
	{
		string[] data = saveString.Split(saveSeparator);
		this.currLevel = int.Parse(data[0]);
		// Any second field other than "0" means upgrading and is parsed as DateTime ticks; a
		// missing field or a non-numeric one throws.
		this.isUpgrading = data[1] != "0";
		this.upgradeEndTime = this.isUpgrading ? new DateTime(long.Parse(data[1])) : DateTime.Now; 
	}
}
