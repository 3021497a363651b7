using UnityEngine;

/// <summary>
/// The race set up in the menu, played on the track and recorded there; current carries it from
/// the menu to the track scene and back to the results.
/// </summary>
public class RaceData
{
	public static RaceData current;

	public MapData map;
	public RaceType raceType;
	public RacePlayerData[] racers;
	/// <summary>
	/// Indexed by finishing place (0 is first); each names its racer by racerID.
	/// </summary>
	public RaceResult[] racerResults;

	public bool isFinished;
	public bool playerReceivedAnyDamage;

	public int GoldAcquiredByPlayer { get; set; }
	public int ExpAcquiredByPlayer { get; set; }

	public RaceData(MapData map, RacePlayerData[] racers)
	{
		this.map = map;
		this.raceType = map.raceType;
		this.racers = racers;
		racerResults = new RaceResult[racers.Length];
		for (int i = 0; i < racers.Length; i++)
		{
			racerResults[i] = new RaceResult();
		}
	}

	public int RacerCount
	{
		get { return racers.Length; }
	}

	/// <summary>
	/// The player in the chosen car, then the map's AI opponents in their cars at their upgrade
	/// levels; each opponent drives better than the one before by the map's skill modifier.
	/// </summary>
	public static RaceData CreateForMap(MapData map, GameModeData mode, CarData playerCar)
	{
		MapAIData aiData = map.mapAIData;
		CarDataManager carDataManager = DataManager.Instance.carDataManager;
		RacePlayerData[] racers = new RacePlayerData[aiData.aiCars.Length + 1];
		racers[0] = new RacePlayerData("You", playerCar.GetCurrentParams(), 1f);
		for (int i = 0; i < aiData.aiCars.Length; i++)
		{
			MapAICarData aiCar = aiData.aiCars[i];
			CarParams carParams = carDataManager.FindCarByModel(aiCar.model).GetRandomParams(aiCar.upgradeLevels);
			racers[i + 1] = new RacePlayerData("Racer " + (i + 2), carParams, aiData.skill + aiData.skillModifier * i);
		}
		current = new RaceData(map, racers);
		return current;
	}

	/// <summary>
	/// A race on the content's first map, the chosen car against random cars, so the track scene
	/// plays without the menu.
	/// </summary>
	public static void SetDebugRace(int racerCount)
	{
		DataManager data = DataManager.Instance;
		MapData map = data.chapterDataManager[0].gameModes[0].maps[0];
		RacePlayerData[] racers = new RacePlayerData[racerCount];
		racers[0] = new RacePlayerData("You", data.carDataManager.LastChosen.GetCurrentParams(), 1f);
		for (int i = 1; i < racerCount; i++)
		{
			racers[i] = new RacePlayerData("Racer " + (i + 1), data.carDataManager.GetRandomCarParams(), map.mapAIData.skill);
		}
		current = new RaceData(map, racers);
	}

	public static bool IsCurrentFinished()
	{
		return current != null && current.isFinished;
	}

	public string GetTrackSceneName()
	{
		return map.track.ToString();
	}

	public CarParams GetParamsForRacer(int racerID)
	{
		return racers[racerID].carParams;
	}

	/// <summary>
	/// Destruction and Elimination fill places from the last one up as racers drop out.
	/// </summary>
	public bool ArePositionsCountedUpwards()
	{
		return raceType != RaceType.Destruction && raceType != RaceType.Elimination;
	}

	public void SetResult(int racerID, int position, float time)
	{
		RaceResult result = new RaceResult();
		result.racerID = racerID;
		result.time = time;
		// Checkpoint races pass the count of perfect passes in place of a time.
		if (raceType == RaceType.Checkpoints)
		{
			result.otherGoalCount = (int)time;
		}
		racerResults[position] = result;
	}

	public void SetDestroyed(int racerID, int position, float time)
	{
		SetResult(racerID, position, time);
		racerResults[position].destroyed = true;
	}

	public void SetCancelled(int racerID, int position)
	{
		SetResult(racerID, position, 0);
		racerResults[position].cancelled = true;
	}

	public void SetFinished()
	{
		isFinished = true;
	}

	public int GetPlayerResultIndex()
	{
		for (int i = 0; i < racerResults.Length; i++)
		{
			if (racerResults[i].racerID == 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Writes the player's hit points back to the chosen car, so damage lasts until repaired.
	/// </summary>
	public void SetRemainingPlayerHitPoints(int hitPoints)
	{
		racers[0].carParams.data.RemainingPlayerHitpoints = hitPoints;
	}

	public void SetPlayerReceivedDamage(bool receivedDamage)
	{
		playerReceivedAnyDamage = receivedDamage;
	}

	/// <summary>
	/// Gold and exp collected on the track, plus the goal steps the result meets; a player who left
	/// the race early forfeits the goal.
	/// </summary>
	public Reward GetTotalReward()
	{
		Reward reward = new Reward(GoldAcquiredByPlayer, 0, ExpAcquiredByPlayer);
		if (!IsPlayerCancelled())
		{
			reward += map.GetGoalReward(GetAchievedValue());
		}
		return reward;
	}

	public void MarkRewardAsCollected()
	{
		if (!IsPlayerCancelled())
		{
			map.CompleteGoal(GetAchievedValue());
		}
	}

	bool IsPlayerCancelled()
	{
		return racerResults[GetPlayerResultIndex()].cancelled;
	}

	/// <summary>
	/// Checkpoint goals count perfect passes; place and duel goals take the place counted from 1.
	/// </summary>
	int GetAchievedValue()
	{
		int index = GetPlayerResultIndex();
		return map.goal.type == GoalType.Checkpoints ? racerResults[index].otherGoalCount : index + 1;
	}
}
