/*
 * Holds one achievement's id, texts, reward and three progress flags, and turns the flags into a
 * save fragment and back. Completing and claiming only set flags, so the caller decides when to
 * raise events or save.
 */
using UnityEngine;
using System.Text;

public class Achievement : MonoBehaviour, IAppendable {

	#region Variables
	
	public AchievementID id;
	
	public bool completed;
	
	public bool rewardClaimed;
	
	public bool reportedToServices;
	
	public string title;
	public string description;
	public Reward reward;
	
	#endregion
	
	#region Init
	
	public void Init()
	{
	}
	
	#endregion
	
	#region Interface
	
	// returns whether this was a first unlock
	public bool TryCompleting()
	{
		// Completion is one-way: a second call returns false, so callers raise events and save
		// only on the first unlock.
		if (completed) return false;
		
		completed = true;
		
		return true;
	}
	
	public Reward GetReward()
	{
		return reward;
	}
	
	public void MarkRewardClaimed()
	{
		rewardClaimed = true;
	}
	
	
	#endregion
	
	#region Save/Load
	
	public StringBuilder AppendTo(StringBuilder builder)
	{
		builder.Append(completed.ToBit());
		builder.Append(rewardClaimed.ToBit());
		builder.Append(reportedToServices.ToBit());
		
		return builder;
	}
	
	public void Load(int loadVersion, string data)
	{
		// Flags are read by position, so the order must match AppendTo: completed, rewardClaimed,
		// then reportedToServices.
		bool[] loadArr = data.ParseStringToBoolArray();
        completed = loadArr[0];
        rewardClaimed = loadArr[1];
        reportedToServices = loadArr[2];
	}
   
	#endregion
}
