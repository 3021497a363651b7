/*
 * Holds the drivetrain stats, of which only maxSpeed and accelTime are saved, advanced by upgrades
 * or chosen by upgrade levels; revPower, brakePower and steeringAngle are always read at their
 * current level. DrivetrainParams turns the raw values into driving values as it is built.
 */
using UnityEngine;
using System;
using System.Text;

public struct DrivetrainParams
{
	public float maxSpeed;
	public float accelPower;
	public float revPower;
	public float brakePower;
	public float steeringAngle;
	public DrivetrainType type;

	public DrivetrainParams(float maxSpeed, float accelTime, float revPower, float brakePower, float steeringAngle, DrivetrainType type)
	{
		// The net scale is 0.105, so a max speed of 200 gives 21.
		this.maxSpeed = maxSpeed * 0.2f / 2f * 1.05f;
		// Converts acceleration time into a power that falls as the time grows: a time of 4 gives
		// 5.
		this.accelPower = 20f / accelTime;
		this.revPower = revPower;
		this.brakePower = brakePower;
		this.steeringAngle = steeringAngle;
		this.type = type;
	}
}

[Serializable]
public class DrivetrainData : IAppendable
{
	const char saveSeparator = '.';

    public FloatDataProperty maxSpeed;
    public FloatDataProperty accelTime;
    public FloatDataProperty revPower;
    public FloatDataProperty brakePower;
    public FloatDataProperty steeringAngle;
    public DrivetrainType type;

    public void Load(string dataString, int dataVersion)
    {
        // The format is "speedLevel|ticks.accelLevel|ticks"; '.' does not clash with the '|' that
        // each property uses inside its own part.
        string[] data = dataString.Split(saveSeparator);
        this.maxSpeed.Load(data[0]);
        this.accelTime.Load(data[1]);
    }

    public StringBuilder AppendTo(StringBuilder builder)
    {
        // Writes maxSpeed, a '.', then accelTime, the same order Load reads them in.
        builder.AppendExtended(this.maxSpeed).Append(saveSeparator);
    	builder.AppendExtended(this.accelTime);
        return builder;
    }

    public DrivetrainParams GetCurrentParams()
    {
        return new DrivetrainParams(maxSpeed.CurrentFloatValue, accelTime.CurrentFloatValue, revPower.CurrentFloatValue, brakePower.CurrentFloatValue, steeringAngle.CurrentFloatValue, type);
    }

	public DrivetrainParams GetParams(CarUpgradeLevels upgradeLevels)
	{
		return new DrivetrainParams(maxSpeed.GetFloatValueForLevel(upgradeLevels.speed), accelTime.GetFloatValueForLevel(upgradeLevels.accel), 
			revPower.CurrentFloatValue, brakePower.CurrentFloatValue, steeringAngle.CurrentFloatValue, type);
	}

	public DrivetrainParams GetRandomParams(int upgradeCount)
	{
		// Speed gets half the upgrades rounded down and acceleration gets the rest: 5 upgrades
		// give speed level 2 and accel level 3; both must be valid level indices.
		int speedUpgrades = upgradeCount / 2;
		return new DrivetrainParams(maxSpeed.GetFloatValueForLevel(speedUpgrades), accelTime.GetFloatValueForLevel(upgradeCount - speedUpgrades), 
			revPower.CurrentFloatValue, brakePower.CurrentFloatValue, steeringAngle.CurrentFloatValue, type);
	}

    public bool CheckUpgrades()
    {
        // Read before finishing, because FinishUpgrade clears isUpgrading and the check would then
        // return false.
        bool wasUpgradeFinishPending = maxSpeed.IsUpgradeFinishPending() || accelTime.IsUpgradeFinishPending();
        if (maxSpeed.IsUpgradeFinishPending()) {
            maxSpeed.FinishUpgrade();
        }
        if (accelTime.IsUpgradeFinishPending()) {
            accelTime.FinishUpgrade();
        }
        return wasUpgradeFinishPending;
    }

    public int LongestUpgradeDelay
    {
        get {
            return Mathf.Max(maxSpeed.UpgradeSecondsLeft, accelTime.UpgradeSecondsLeft);
        }
    }

    public bool IsFullyUpgraded()
    {
        return !maxSpeed.HasNextLevel && !accelTime.HasNextLevel;
    }

    public int GetUpgradeCount()
    {
        return maxSpeed.currLevel + accelTime.currLevel;
    }

    public int GetMaxUpgradeCount()
    {
        // Each property's top level index is LevelCount - 1, hence minus 2: two properties with 5
        // levels each allow 8 upgrades.
        return maxSpeed.LevelCount + accelTime.LevelCount - 2;
    }
}
