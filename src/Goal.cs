/*
 * Tracks a goal as an ordered array of steps, each with a threshold value, a reward and a
 * completed flag, and compares an achieved value against every step. The comparison direction
 * comes from the goal type, so Init must run before any comparison. Earned rewards are summed from
 * the steps that are reached, and steps already completed are scaled by the completed-reward
 * multiplier. Completion flags are saved as a bit string and turned into a percentage and a
 * trophy.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
public class Goal
{
	[System.Serializable]
	public class GoalStep
	{
		public int value;
		public Reward reward;
		public bool completed;
		public GoalTrophy trophy;
	}

	public GoalType type;
	bool countingUpwards;

	public GoalStep[] steps;

	public int completionPercent;
	
	float completedRewardMultiplier;


	public Goal(GoalType type, GoalStep[] steps)
	{
		this.type = type;
		this.steps = steps;
	}

	public void Init()
	{
		// Checkpoints goals are reached by an achieved value at or above a step's value. Every
		// other type is reached at or below it. Without Init the flag stays false, so every type
		// uses the at-or-below rule.
		countingUpwards = type == GoalType.Checkpoints;
	}

	public void Init(float rewardMult)
	{
		Init();
		this.completedRewardMultiplier = rewardMult;
	}
	

	public int TotalSteps{ get{return steps.Length; } }
	
	public void CalcPercent()
	{
		int completeCount = 0;
		for(int i=0; i<steps.Length; i++)
		{
			if(steps[i].completed)
				completeCount++;
		}
		// Example: 2 of 3 steps completed gives 66.67, which rounds to 67.
		completionPercent = Mathf.RoundToInt((float)completeCount/(float)steps.Length*100f);
	}

	public Reward GetTotalNotEarnedReward()
	{
		Reward sum = new Reward();
		for(int i=0; i<steps.Length; i++)
		{
			// Incomplete steps count their full reward and completed steps count the reward times
			// the multiplier. The plain Init() leaves that multiplier at 0, so completed steps
			// then add nothing.
			if(!steps[i].completed)
				sum += steps[i].reward;
			else
				sum += steps[i].reward * completedRewardMultiplier;
		}
		return sum;
	}

	/// <summary>
	/// Passing markCompleted false gives a preview that leaves the flags and the percentage
	/// unchanged. Each step checks only its own flag, so marking one step does not change how later
	/// steps in the loop are summed.
	/// </summary>
	public Reward GetTotalEarnedReward(int achievedValue, bool markCompleted = true)
	{
		Reward sum = new Reward();
		for(int i=0; i<steps.Length; i++)
		{
			if(CheckAchievedValue(achievedValue, steps[i].value))
			{
				if(!steps[i].completed)
				{
					sum += steps[i].reward;
					if(markCompleted)
						steps[i].completed = true;
				}
				else
				{
					sum += steps[i].reward * completedRewardMultiplier;
				}
			}
		}

		if(markCompleted)
			CalcPercent();

		return sum;
	}

	public Reward[] GetEarnedRewards(int achievedValue, bool markCompleted = true)
	{
		List<Reward> rewardList = new List<Reward>();

		for(int i=0; i<steps.Length; i++)
		{
			// Unlike GetTotalEarnedReward, steps that are already completed are skipped entirely.
			// Each returned reward is a separate copy.
			if(!steps[i].completed && CheckAchievedValue(achievedValue, steps[i].value))
			{
				rewardList.Add(steps[i].reward.Copy());
				if(markCompleted)
					steps[i].completed = true;
			}
		}

		if(markCompleted)
			CalcPercent();

		return rewardList.ToArray();
	}

	public void MarkCompleted(int achievedValue)
	{
		for(int i=0; i<steps.Length; i++)
		{
			if(!steps[i].completed && CheckAchievedValue(achievedValue, steps[i].value))
			{
				steps[i].completed = true;
			}
		}

		CalcPercent();
	}

	/// <summary>
	/// Example: with countingUpwards false, a step value of 3 and an achieved value of 2, the step
	/// counts as reached.
	/// </summary>
	bool CheckAchievedValue(int achievedValue, int stepValue)
	{
		if(countingUpwards)
			return achievedValue >= stepValue;
		else
			return achievedValue <= stepValue;
	}

	public StringBuilder AppendSaveTo(StringBuilder builder)
	{
		for(int i=0; i<steps.Length; i++)
		{
			builder.Append(steps[i].completed.ToBit());
		}
		return builder;
	}

	public void Load(string dataString)
	{
		bool[] loadedCompleted = Helper.ParseStringToBoolArray(dataString);
		// Only the first loadedCompleted.Length steps are overwritten. Any later steps keep their
		// current flags.
		for(int i=0; i<loadedCompleted.Length; i++)
		{
			steps[i].completed = loadedCompleted[i];
		}
		CalcPercent();
	}

	public GoalTrophy GetTrophy()
	{
		switch(type)
		{
		case GoalType.Position:
		case GoalType.Checkpoints:

			// Steps are read best first: step 0 gives Gold, step 1 Silver and step 2 Bronze.
			// Position and Checkpoints goals therefore index three steps, and DuelWin indexes one.
			if(steps[0].completed)
				return GoalTrophy.Gold;
			else if(steps[1].completed)
				return GoalTrophy.Silver;
			else if(steps[2].completed)
				return GoalTrophy.Bronze;
			else
				return GoalTrophy.None;

		case GoalType.DuelWin:
			if(steps[0].completed)
				return GoalTrophy.Gold;
			return GoalTrophy.None;

		default:
			return GoalTrophy.None;
		}
	}
}
