using UnityEngine;

/// <summary>
/// One racer of a race being set up: who drives which car, and how well the AI drives it.
/// </summary>
public class RacePlayerData
{
	public string name;
	public CarParams carParams;
	/// <summary>
	/// Share of the car's top speed the AI drives at; 1 for the player (used when the AI takes over).
	/// </summary>
	public float aiSkill;

	public RacePlayerData(string name, CarParams carParams, float aiSkill)
	{
		this.name = name;
		this.carParams = carParams;
		this.aiSkill = aiSkill;
	}

	public string PrefabName
	{
		get { return carParams.prefabName; }
	}
}
