/*
 * Holds the nitro stats; maxSpeed and the tank count are saved and advanced by upgrades, while
 * timePerTank is always read at its current level. Saving and splitting upgrades follow the same
 * scheme as the drivetrain.
 */
using UnityEngine;
using System;
using System.Text;

public struct NitroParams
{
	public float maxSpeed;
	public int tanks;
	public float timePerTank;

	public NitroParams(float maxSpeed, int tanks, float timePerTank)
	{
		// The net scale is 0.11, so a speed of 200 gives 22.
		this.maxSpeed = maxSpeed * 0.2f / 2f * 1.1f;
		this.tanks = tanks;
		this.timePerTank = timePerTank;
	}
}

[Serializable]
public class NitroData : IAppendable
{
	const char saveSeparator = '.';

    public FloatDataProperty maxSpeed;
    public IntDataProperty tanks;
    public FloatDataProperty timePerTank;

    public void Load(string dataString, int dataVersion)
    {
        // The format is "speedLevel|ticks.tankLevel|ticks", in the order AppendTo writes them.
        string[] data = dataString.Split(saveSeparator);
        this.maxSpeed.Load(data[0]);
        this.tanks.Load(data[1]);
    }

    public StringBuilder AppendTo(StringBuilder builder)
    {
        builder.AppendExtended(this.maxSpeed).Append(saveSeparator);
    	builder.AppendExtended(this.tanks);
        return builder;
    }

    public NitroParams GetCurrentParams()
    {
        return new NitroParams(maxSpeed.CurrentFloatValue, tanks.CurrentValue, timePerTank.CurrentFloatValue);
    }

	public NitroParams GetParams(CarUpgradeLevels upgradeLevels)
	{
		return new NitroParams(maxSpeed.GetFloatValueForLevel(upgradeLevels.nitroPower), tanks.GetValueForLevel(upgradeLevels.nitroTanks), 
			timePerTank.CurrentFloatValue);
	}

	public NitroParams GetRandomParams(int upgradeCount)
	{
		// Power gets half rounded down and tanks get the rest: 3 upgrades give power level 1 and
		// tank level 2.
		int powerUpgrades = upgradeCount / 2;
		return new NitroParams(maxSpeed.GetFloatValueForLevel(powerUpgrades), tanks.GetValueForLevel(upgradeCount - powerUpgrades), timePerTank.CurrentFloatValue);
	}

    public bool CheckUpgrades()
    {
        // Read before finishing, because FinishUpgrade clears the pending state.
        bool wasUpgradeFinishPending = maxSpeed.IsUpgradeFinishPending() || tanks.IsUpgradeFinishPending();
        if (maxSpeed.IsUpgradeFinishPending()) {
            maxSpeed.FinishUpgrade();
        }
        if (tanks.IsUpgradeFinishPending()) {
            tanks.FinishUpgrade();
        }
        return wasUpgradeFinishPending;
    }

    public int LongestUpgradeDelay
    {
        get {
            return Mathf.Max(maxSpeed.UpgradeSecondsLeft, tanks.UpgradeSecondsLeft);
        }
    }

    public bool IsFullyUpgraded()
    {
        return !maxSpeed.HasNextLevel && !tanks.HasNextLevel;
    }

    public int GetUpgradeCount()
    {
        return maxSpeed.currLevel + tanks.currLevel;
    }

    public int GetMaxUpgradeCount()
    {
        // Sum of the top level indices, each being LevelCount - 1.
        return maxSpeed.LevelCount + tanks.LevelCount - 2;
    }
}
