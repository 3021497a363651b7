/*
 * Serializable AI tuning for a map: skill values, a nitro factor, recommended player stats, and
 * the car model and upgrade levels of each AI car.
 */
using UnityEngine;

[System.Serializable]
public class MapAIData
{
	public float skill = 1f;
	public float skillModifier;
	public float nitroFactor = 1f;

	public int recommendedLevel;
	public int recommendedUpgradeCount;
	public int recommendedPower;
	public MapAICarData[] aiCars;
}

[System.Serializable]
public class MapAICarData
{
	public CarModel model;
	public CarUpgradeLevels upgradeLevels;
}
