/*
 * Spawns a prefab of hand-placed bonus placements grouped by type. Each placement gets its share
 * of its group's total amount, and one Update ticks all placements. Init must run before the first
 * Update, because allPlacements is only built there.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackBonusSet : MonoBehaviour {
	
	const string prefabPath = "TrackLayouts/BonusSets/";
	
	int racerCount;
	
	public TrackBonusPlacement[] goldPlacements;
	public TrackBonusPlacement[] expPlacements;
	public TrackBonusPlacement[] nitroPlacements;
	public TrackBonusPlacement[] repairPlacements;
	public TrackBonusPlacement[] superPlacements;
	
	TrackBonusPlacement[] allPlacements;
	
	public static TrackBonusSet Create(int racerCount, MapBonusDataSet bonusSet, Vector3 offset)
	{
		TrackBonusSet trackBonusSet = CreationHelper.Spawn<TrackBonusSet>(prefabPath + bonusSet.bonusSetPrefabName, default(Vector3));
		trackBonusSet.transform.position = offset;
		trackBonusSet.Init(racerCount, bonusSet);
		return trackBonusSet;
	}
	
	public void Init(int racerCount, MapBonusDataSet bonusSet)
	{
		this.racerCount = racerCount;
		
		InitGroupWithAmounts(goldPlacements, bonusSet.goldBonus.amount);
		InitGroupWithAmounts(expPlacements, bonusSet.expBonus.amount);
		InitGroupWithAmounts(repairPlacements, bonusSet.repairBonus.amount);
		// Nitro and super groups use their own length as the total, so each of those placements
		// gets an amount of 1.
		InitGroupWithAmounts(nitroPlacements, nitroPlacements.Length);
		InitGroupWithAmounts(superPlacements, superPlacements.Length);
		
		List<TrackBonusPlacement> bonusList = new List<TrackBonusPlacement>();
		
		bonusList.AddRange(goldPlacements);
		bonusList.AddRange(expPlacements);
		bonusList.AddRange(nitroPlacements);
		bonusList.AddRange(repairPlacements);
		bonusList.AddRange(superPlacements);
		
		allPlacements = bonusList.ToArray();
	}
	
	public void InitGroupWithAmounts(TrackBonusPlacement[] group, int totalAmount)
	{
		if (group.Length > 0)
		{
			// This is ceiling division: a total of 10 over 3 placements gives 4 each, so a group
			// can hand out more than its total. An empty group is skipped, which avoids dividing
			// by zero.
			int amount = Mathf.CeilToInt((float)totalAmount / (float)group.Length);
			foreach (TrackBonusPlacement placement in group)
			{
				placement.Init(racerCount, amount);
			}
		}
	}
	
	void Update()
	{
		for (int i = 0; i < allPlacements.Length; i++)
		{
			allPlacements[i].Tick();
		}
	}
}
