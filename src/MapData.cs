/*
 * A per-map component that holds track configuration, unlock rules, a play cooldown and a Goal.
 * Init must run before the goal is used or the map is saved, because both the reward multiplier
 * and the Save call go through parent. The saved form is the unlocked bit, the cooldown end ticks
 * and the goal bits, joined by '.', and Load parses them in that same order.
 */
using UnityEngine;
using System;
using System.Text;

public class MapData : MonoBehaviour
{
	const char separator = '.';

	[HideInInspector]
	public GameModeData parent;

	const int saveVersion = 1;

	public string id;
	
	public string displayName;
	public int promoOrder;
	public int picID;
	
	public RaceType raceType;
	
	public int laps = 1;

	public Goal goal;

	public bool unlockable;
	public bool isUnlocked;
	public int levelToUnlock;
	public int prevTrophysToUnlock;
	public Price costToUnlock;

	bool hasCooldown;
	DateTime delayEndTime;
	public float cooldownInMinutes;
	public Price costToSkipDelay;
	public Price costToPlay;
	
	public MapBonusDataSet bonusSet;
	
	public bool isReverse;
	public TrackType track;
	
	public string startSetPrefabName;
	
	public string checkpointsPrefabName;
	public float checkpointTimeout;
	
	public int pathVariant;
	
	public string movingObjectSetPrefabName;
	
	public MapAIData mapAIData;
	
	public int CooldownSeconds
	{ 
		get
		{
			// Gives the seconds left until delayEndTime, clamped to zero and floored: an end time
			// 90.7 s away gives 90. The setter stores the current time plus the given number of
			// seconds.
			float seconds = Mathf.Clamp((float)(delayEndTime - System.DateTime.Now).TotalSeconds,  0, int.MaxValue);

			return Mathf.FloorToInt(seconds);
		} 
		set
		{
			delayEndTime = System.DateTime.Now.AddSeconds(value);
		}
	}
	public int CompletionPercent{get {return goal.completionPercent;}}
	public bool HasCooldown
	{
		get
		{
			return hasCooldown;
		}
	}

	public bool showTutorial;

	public void Init(GameModeData parent)
	{
		this.parent = parent;
		goal.Init(parent.completedRewardMultiplier);
	}

	public void Refresh()
	{
		// Clears the cooldown flag once the remaining time has reached zero.
		if(HasCooldown && CooldownSeconds <= 0)
		{
			ClearCooldown();
		}
	}

	public Reward GetGoalReward(int achievedValue)
	{
		return goal.GetTotalEarnedReward(achievedValue, false);
	}

	public void CompleteGoal(int achievedValue)
	{
		goal.MarkCompleted(achievedValue);
	}

	public int GetCollectableGold()
	{
		return bonusSet.goldBonus.amount;
	}
	public int GetCollectableExp()
	{
		return bonusSet.expBonus.amount;
	}
	public int GetCollectableHitPoints()
	{
		return bonusSet.repairBonus.amount;
	}

	public void StartCooldown()
	{
		if(cooldownInMinutes > 0)
		{
			hasCooldown = true;
			CooldownSeconds = (int)(cooldownInMinutes * 60f);
			Save();
		}
	}
	
	public void ClearCooldown()
	{
		hasCooldown = false;
		// Does not Save by itself, so the cleared state persists only with the next Save.
		CooldownSeconds = 0;
	}

	public bool CanAutoUnlock()
	{
		// A value of -1 allows unlocking with no further check. Otherwise the previous map's
		// trophy value (0 to 3) must be at least prevTrophysToUnlock.
		int trophyValue = parent.GetPrevMapTrophyValue(this);
		if(trophyValue == -1)
			return true;

		return prevTrophysToUnlock <= trophyValue;
	}

	public void Unlock()
	{
		isUnlocked = true;

		Save();
	}

	public void Save()
	{
		parent.Save();
	}
	
	public void Load(string dataString, int loadVersion)
	{
		// Expects at least three fields. A second field of "0" means no cooldown. Otherwise it
		// holds DateTime ticks, and the cooldown is active only while that time is still in the
		// future.
		string[] dataSpitted = dataString.Split(separator);

		isUnlocked = dataSpitted[0] == "1";
		
		if(dataSpitted[1] == "0")
		{
			delayEndTime = DateTime.Now;
			hasCooldown = false;
		}
		else
		{
			delayEndTime = new DateTime(long.Parse(dataSpitted[1]));
			hasCooldown = delayEndTime > DateTime.Now;
		}

		goal.Load(dataSpitted[2]);
	}
	
	public StringBuilder AppendSaveTo(StringBuilder builder)
	{
		builder.Append(isUnlocked.ToBit()).Append(separator);
		// Writes 0 when there is no cooldown, which matches the "0" check in Load.
		builder.Append(hasCooldown ? delayEndTime.Ticks : 0).Append(separator);

		goal.AppendSaveTo(builder);

		return builder;
	}


	public bool IsGoldTrophyAcquired()
	{
		return goal.GetTrophy() == GoalTrophy.Gold;
	}

	public int GetAcquiredTrophyValue()
	{
		// Maps Gold to 3, Silver to 2, Bronze to 1 and None to 0. GetTrophyByValue reverses this
		// mapping, and any other value gives None.
		switch(goal.GetTrophy())
		{
		case GoalTrophy.Gold:
			return 3;
		case GoalTrophy.Silver:
			return 2;
		case GoalTrophy.Bronze:
			return 1;
		case GoalTrophy.None:
			return 0;
		default:
			return 0;
		}
	}

	public GoalTrophy GetTrophyByValue(int trophyVal)
	{
		switch(trophyVal)
		{
		case 3:
			return GoalTrophy.Gold;
		case 2:
			return GoalTrophy.Silver;
		case 1:
			return GoalTrophy.Bronze;
		case 0:
			return GoalTrophy.None;
		default:
			return GoalTrophy.None;
		}
	}

	public GoalTrophy GetPrevMapRequiredTrophy()
	{
		return GetTrophyByValue(parent.GetPrevMapTrophyValue(this));
	}

	public bool HasMovingObjects()
	{
		return !String.IsNullOrEmpty(movingObjectSetPrefabName);
	}
	public bool HasBonuses()
	{
		return !String.IsNullOrEmpty(bonusSet.bonusSetPrefabName);
	}
	public bool HasStartSet()
	{
		return !String.IsNullOrEmpty(startSetPrefabName);
	}

	public int GetIndex()
	{
		return parent.GetMapIndex(this);
	}
}
