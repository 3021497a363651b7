/*
 * Serializable set of map bonuses: a prefab name plus an amount each for gold, exp, nitro and
 * repair.
 */
using UnityEngine;

[System.Serializable]
public class MapBonusDataSet
{
	public string bonusSetPrefabName;
	public MapBonusData goldBonus;
	public MapBonusData expBonus;
	public MapBonusData nitroBonus;
	public MapBonusData repairBonus;
}
[System.Serializable]
public class MapBonusData
{
	public int amount = 0;
}
