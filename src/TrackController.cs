/*
 * Tracks each racer's progress along an ordered loop of path points and turns it into laps,
 * rankings, lap times and finish results. Init must run first: it reads the current race data,
 * spawns bonuses, the start set, checkpoints, elimination control and moving objects, and orders
 * the points so that index 0 is the start line. SetupCars then places the cars and creates their
 * RacerData. Each frame, UpdatePositions steps every racer's point index toward its nearest
 * neighbouring point and counts laps at the wrap. Every fifth call it re-sorts the racers into
 * positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TrackController : MonoBehaviour 
{
	public static TrackController instance;
	
	public TrackStartingLocations startLocations;
	public RacerData[] racerDatas;
	
	LapDisplay lapDisplay;
	TimeDisplay timeDisplay;
	PositionDisplay positionDisplay;

	public bool useDebugPoints;
	public Transform[] points;
	int pointCount;
	bool isLoop;

    protected bool positionUpdateEnabled;
    /// <summary>
    /// Counts down on each UpdatePositions call; rankings are rebuilt when it reaches 0, and it
    /// then restarts at 5.
    /// </summary>
    int positionUpdateFrame = 5;

    private PositionResolverData[] positionResolveDatas;

    /// <summary>
    /// The player's count of backward point steps since the last forward step or threshold reset.
    /// </summary>
    private int wrongWayPointNum = 0;

    public int racerCount;
	public int lapCount;
	
	public TrackPaths paths;

    private CheckpointSet checkpointSet;

    /// <summary>
    /// Default used while position tracking is off; otherwise EstimateTrackLength replaces it.
    /// </summary>
    float estimatedTrackLength = 1000;
    bool positionsCountUpwards;
    bool isElimination;
    
    /// <summary>
    /// Player wrong-way thresholds: the warning shows once the counter exceeds
    /// pointsWrongForDisplay, and the counter drops to 0 once it exceeds pointsWrongForReset.
    /// </summary>
    int pointsWrongForReset = 10;
    int pointsWrongForDisplay = 1;
    
    [HideInInspector]
    public bool reverse;
	
	public int endPoint = -1;
	TrackStartSet startSet;

    /// <summary>
    /// lapCount * pointCount, the totalPointIndex reached at the finish; elimination races may
    /// raise it during the race.
    /// </summary>
    public int totalRacePoints;

    public RaceType raceType;

    void Awake()
    {
        // Every child rigidbody is put to sleep, and the RaceStartedEvent subscription made here
        // is removed again in OnDestroy.
        Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody rb in rbs)
        {
            rb.Sleep();
        }

        GameController.RaceStartedEvent += RaceStarted;
    }

    void OnDestroy()
    {
        GameController.RaceStartedEvent -= RaceStarted;
    }

    public virtual void Init()
	{
		instance = this;
		
		RaceData raceData = RaceData.current;
        MapData mapData = raceData.map;
		
        lapCount = mapData.laps;
		reverse = mapData.isReverse;

        raceType = raceData.raceType;
        racerCount = raceData.RacerCount;
		racerDatas = new RacerData[racerCount];
        positionResolveDatas = new PositionResolverData[racerCount];
        for (int i = 0; i < racerCount; i++)
        {
            positionResolveDatas[i] = new PositionResolverData();
        }

        SpawnBonuses(mapData);
		// The start set must exist before InitPoints, because FindStartIndex reads its start point
		// to choose point 0.
		SpawnStartSet(mapData);
		
		startLocations.Init(racerCount);
		
		InitPoints(mapData.pathVariant);
		
		if (raceType == RaceType.Checkpoints)
		{
			InitCheckpoints(mapData.checkpointsPrefabName, mapData.checkpointTimeout);
			// With a reset threshold of 1, the second backward step already resets the counter, so
			// the wrong-way warning is never reached in checkpoint races.
			pointsWrongForReset = 1;
		}

        positionsCountUpwards = raceData.ArePositionsCountedUpwards();
        isElimination = raceType == RaceType.Elimination;
        if (isElimination)
        {
            CreationHelper.SpawnScriptInstance<EliminationControl>(transform);
        }

		// Uses pointCount and positionUpdateEnabled from InitPoints, so it must come after it.
		EstimateTrackLength();
        
        if (mapData.HasMovingObjects())
        {
            SpawnMovingObjects(mapData.movingObjectSetPrefabName);
        }

        // Example: 3 laps on a 40-point path gives 120.
        totalRacePoints = lapCount * pointCount;
	}

	void InitPoints(int pathVariant)
	{
		// With useDebugPoints set, the inspector-assigned points are kept and the path objects are
		// disabled.
		if (!useDebugPoints)
		{
			paths.Setup(pathVariant);
			points = paths.GetPoints();
		}
		else
		{
			paths.Disable();
		}
		
		int startIndex = FindStartIndex();
        // Tracking needs more than 3 points. With fewer, the points keep their order,
        // UpdatePositions never runs, and CanReset refuses resets.
        positionUpdateEnabled = points.Length > 3;
        if (positionUpdateEnabled)
        {
            ReorderPoints(reverse, startIndex);
        }

		pointCount = points.Length;
	}
	
	void SpawnStartSet(MapData mapData)
	{
		if (mapData.HasStartSet())
		{
			startSet = TrackStartSet.Create(mapData.startSetPrefabName);
			startSet.transform.position = transform.position;
		}
	}
	
	int FindStartIndex()
	{
		if (startSet != null)
		{
			return GetNearestPointIndex(startSet.startPoint.position);
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Reorders points so that they start at the startPoint. Also sets up the start line.
	/// </summary>
	/// <param name="reverse">If true, reverses point order as well, otherwise keeps point order.</param>
	/// <param name="startPoint">Point index.</param>
	void ReorderPoints(bool reverse, int startPoint)
	{
		// Rotates the array so that startPoint becomes index 0. Example with 5 points and start 2:
		// forward gives 2,3,4,0,1, and reverse gives 2,1,0,4,3.
		Transform[] newPoints = new Transform[points.Length];
		startPoint = Mathf.Clamp(startPoint, 0, points.Length - 1);
		int index = 0;
				
		if (reverse)
		{
			for (int i = startPoint; i >= 0; i--)
			{
				newPoints[index++] = points[i];
			}
			for (int i = points.Length - 1; i > startPoint; i--)
			{
				newPoints[index++] = points[i];
			}
		}
		else
		{
			for (int i = startPoint; i < points.Length; i++)
			{
				newPoints[index++] = points[i];
			}
			for (int i = 0; i < startPoint; i++)
			{
				newPoints[index++] = points[i];
			}
		}

		points = newPoints;
		// Each point faces the next one and the last faces the first, so point rotations follow
		// the race direction; GetTrackAngleForPlayer and the start line rely on this.
		for (int i = 0; i < points.Length - 1; i++)
		{
			points[i].LookAt(points[i + 1]);
		}
		points[points.Length - 1].LookAt(points[0], Vector3.up);

		Transform startTransform = startLocations.transform;
		RaycastHit hit;
		// Drops the start locations onto the surface below point 0, lifted 0.1 along its normal;
		// if nothing is hit, they copy point 0's transform.
		if (Physics.Raycast(points[0].position, -points[0].up, out hit))
		{
			startTransform.position = hit.point + hit.normal * 0.1f;
			startTransform.rotation = points[0].rotation;
		}
		else
		{
			startTransform.CopyPosRotFrom(points[0]);
		}
	}
    
    void InitCheckpoints(string checkpointPrefabName, float checkpointTimeout)
    {
        checkpointSet = CreationHelper.Spawn<CheckpointSet>("TrackLayouts/Checkpoints/" + checkpointPrefabName, default(Vector3));
        checkpointSet.Init(checkpointTimeout);
    }

    public int GetSuccessfulCheckpoints()
    { 
        // Returns 0 when the race has no checkpoint set.
        return checkpointSet ? checkpointSet.SuccessfulCheckpoints : 0;
    }

    void EstimateTrackLength()
	{
        if (positionUpdateEnabled)
        {
            estimatedTrackLength = 0;
            for (int i = 0; i < pointCount - 1; i++)
            {
                estimatedTrackLength += Vector3.Distance(points[i].position, points[i + 1].position);
            }

            estimatedTrackLength += Vector3.Distance(points[pointCount - 1].position, points[0].position);
            // Example: point distances summing to 500 give an estimate of 800.
            estimatedTrackLength *= 1.6f;
        }
	}

	void SpawnBonuses(MapData mapData)
	{
		if (mapData.HasBonuses())
		{
			TrackBonusSet.Create(racerCount, mapData.bonusSet, Vector3.zero);
		}
	}

    void SpawnMovingObjects(string setPrefabName)
    {
        if (positionUpdateEnabled)
        {
            TrackMovingObjectSet objectSet = TrackMovingObjectSet.Create(setPrefabName);
            for (int i = 0; i < objectSet.Count; i++)
            {
                TrackMovingObjectPlacement placement = objectSet[i];
                // The track's position is added to the placement's position before the nearest
                // path point is looked up.
                TrackMovingObject.Create(points, GetNearestPointIndex(placement.transform.position + transform.position), placement.forward);
            }
        }
    }

    public virtual void SetupCars(Car[] cars)
	{
		RaceData raceData = RaceData.current;

		// Pool of free start slots: the player's slot is removed from it, and every other car pops
		// a random remaining one.
		List<int> startingIndices = Helper.GetOrderedIntList(0, cars.Length);
		for (int i = 0; i < cars.Length; i++)
		{
			// racerDatas is indexed like the cars array, and each entry starts at point 0 on lap
			// 0.
			RacerData racerData = new RacerData(cars[i].id, lapCount);
			racerDatas[i] = racerData;
			racerDatas[i].pointIndex = 0;
			if (i == 0 && cars.Length > 2)
			{
                // Place the player at a random starting position from the third onward
                int index = UnityEngine.Random.Range(2, cars.Length);
                // Removes the chosen slot's value so that no AI car can pop the same location.
                // With 2 or fewer cars, the player draws from the pool like the others.
                startingIndices.Remove(index);
                cars[i].transform.CopyPosRotFrom(startLocations.points[index]);
            }
			else
			{
                int index = startingIndices.PopRandom();
                cars[i].transform.CopyPosRotFrom(startLocations.points[index]);
            }

            racerData.transform = cars[i].transform;
            cars[i].LoadParams(raceData.GetParamsForRacer(i));
		}
	}

    void RaceStarted()
    {
        if (IsCheckpointRace())
        {
            checkpointSet.RaceStarted();
        }
    }

	// Update is called once per frame
	void Update () 
	{
		if (positionUpdateEnabled)
		{
            UpdatePositions();
		}
	}

	void UpdatePositions()
	{		
		positionUpdateFrame--;
        float dist, downDist, upDist;

        // Rankings are rebuilt only on every fifth call; point indices and laps update on every
        // call.
        bool shouldUpdateRelativeRankings = positionUpdateFrame <= 0;

        if (positionUpdateFrame <= 0)
        {
            positionUpdateFrame = 5;
        }

		for (int i = 0; i < racerCount; i++)
		{
			var racerData = racerDatas[i];
			Vector3 racerPos = racerData.transform.position;
			
			int index = racerData.pointIndex;
			
			// Squared distances to the current, previous and next points, with the neighbours
			// wrapping around the loop.
			dist = (points[index].position - racerPos).sqrMagnitude;
			
			int downIndex = index > 0 ? index - 1 : pointCount - 1;
			downDist = (points[downIndex].position - racerPos).sqrMagnitude;
			
			int upIndex = index < pointCount - 1 ? index + 1 : 0;
			upDist = (points[upIndex].position - racerPos).sqrMagnitude;
			
			// The racer advances when the next point is closer than both the current and previous
			// points. Otherwise it steps back when the previous point is closer than the current
			// one. At most one step is taken per call.
			bool fartherOnNextPoint = upDist < dist && upDist < downDist;
			bool fartherOnLastPoint = downDist < dist;
			
			if (fartherOnNextPoint)
			{
                if (i == 0)
                {
                    wrongWayPointNum = 0;
                    HideWrongWay();
                }

				if (index < pointCount - 1)
				{
					index += 1;
				}
				else
				{
					// Moving from the last point to index 0 crosses the start line and counts a
					// lap.
					index = 0;
					LapFinished(i, racerData);
				}
				
				racerData.pointIndex = index;
			}
			else if (fartherOnLastPoint)
			{
                if (i == 0)
                {
                    // Example with the default thresholds: the second backward step without a
                    // forward step shows the warning, and the eleventh resets the counter to 0
                    // without showing it.
                    wrongWayPointNum++;
                    if (wrongWayPointNum > pointsWrongForReset)
                    {
                        wrongWayPointNum = 0;
                    }
                    else if (wrongWayPointNum > pointsWrongForDisplay)
                    {
                        ShowWrongWay();
                    }
                }

				if (index > 0)
				{
					index -= 1;
				}
				else
				{
					index = pointCount - 1;
					// Backing over the start line lowers the lap, but the CurrentLap setter keeps
					// it at most one below the last lap it rose to.
					racerData.CurrentLap--;
				}
				
				racerData.pointIndex = index;
			}
            
			// Progress in points over the whole race; example: lap 1, point 5 of 20 gives 25.
			racerData.totalPointIndex = racerData.pointIndex + racerData.CurrentLap * pointCount;

            // Keep track of total race progress in elimination to display to all remaining racers
            if (isElimination && racerData.totalPointIndex > totalRacePoints)
            {
                totalRacePoints = racerData.totalPointIndex;
            }
            
            if (shouldUpdateRelativeRankings)
			{
                // Recomputed because the index may have changed above; racers tied on total points
                // are ordered by distance to their next point.
                upIndex = index < pointCount - 1 ? index + 1 : 0;
                upDist = (points[upIndex].position - racerPos).sqrMagnitude;
                
				positionResolveDatas[i].distance = upDist;
                positionResolveDatas[i].position = i;
                positionResolveDatas[i].point = racerData.totalPointIndex;
   			}
        }

        if (shouldUpdateRelativeRankings)
        {
            // Sorted by total points descending, then by distance ascending, so index 0 is the
            // leader and each currentPosition becomes a rank counted from 0.
            Array.Sort(positionResolveDatas);
            for (int i = 0; i < positionResolveDatas.Length; i++)
            {
                racerDatas[positionResolveDatas[i].position].currentPosition = i;
            }
        }
	}   
    
	void LapFinished(int racerID, RacerData racerData)
	{
        if (!racerData.finished)
        {
            // CurrentLap + 1 equals NextLap only the first time a lap is completed; after backing
            // over the line and crossing it again, no new lap time is stored.
            if (racerData.CurrentLap + 1 == racerData.NextLap)
            {
                CalcLapTime(racerData, racerID == 0);
            }
            
            racerData.CurrentLap++;
            					
            // Reaching lapCount reports the finish, but the finished flag itself is set only
            // through SetRacerFinished or ForceFinishRace.
            if (racerData.CurrentLap >= lapCount)
            {
                RaceFinishedByRacer(racerID);
            }
        }
	}
    
    public void RaceFinishedByRacer(int racerID)
    {
        RacerData racerData = racerDatas[racerID];
        
        GameController.instance.RacerFinished(racerID, racerData.GetTotalTime());
    }

    public void EliminateLastRacer()
    {
        int racerID = GetLastRacerID();

        GameController.instance.RacerEliminated(racerID);
    }

    public void SetRacerFinished(int racerId)
    {
        racerDatas[racerId].finished = true;
    }

    public void ForceFinishRace()
	{
        // Set player position to next position if he hasn't placed yet
        if (isElimination && !racerDatas[0].finished)
        {
            RaceData.current.SetCancelled(0, GetNextFinishPosition());
            racerDatas[0].finished = true;
        }

        // Every unfinished AI racer gets an estimated time and the next free finish position, in
        // index order.
        for (int i = 1; i < racerCount; i++)
        {
            if (!racerDatas[i].finished)
            {
                EstimateCompletionTimeForRacer(i);
                RaceData.current.SetResult(i, GetNextFinishPosition(), racerDatas[i].GetTotalTime());
                racerDatas[i].finished = true;
            }
        }

        // Outside elimination, the player is cancelled after the AI racers, so the player receives
        // the position left after all of them are placed.
        if (!isElimination && !racerDatas[0].finished)
        {
            RaceData.current.SetCancelled(0, GetNextFinishPosition());
            racerDatas[0].finished = true;
        }
    }

    public int GetNextFinishPosition()
    { 
        // Starts at the first or last place, depending on the counting direction, and moves one
        // step per finished racer. Example with 6 racers and 2 finished: 2 counting upward, 3
        // counting downward.
        int position = positionsCountUpwards ? 0 : racerCount - 1;

        for (int i = 0; i < racerCount; i++)
        {
            if (racerDatas[i].finished)
            {
                position += positionsCountUpwards ? 1 : -1;
            }
        }
        return position;
    }

    public int GetLastFinishPosition()
    {
        return racerCount - FinishedRacerCount() - 1;
    }

    public int FinishedRacerCount()
    {
        int finishedCount = 0;
        for (int i = 0; i < racerCount; i++)
        {
            if (racerDatas[i].finished)
            {
                finishedCount++;
            }
        }

        return finishedCount;
    }

    public void EstimateCompletionTimeForRacer(int racerID)
    {
        RacerData racerData = racerDatas[racerID];

        if (isElimination)
        {
            // In elimination only the first lap slot is set, to 30 times the number of finished
            // racers; the other slots keep their values.
            racerData.lapTimes[0] = (30 * FinishedRacerCount());
        }
        else
        {
            // GetWorstRacerTime returns -1 when nobody has finished, which selects the estimate
            // branch below.
            float worstTime = GetWorstRacerTime();

            if (worstTime > 0)
            {
                // Add random time so that simultaniously finished racers can be properly displayed/Get their resupective prizes
                racerData.SetTotalTime(worstTime + UnityEngine.Random.Range(1f, 5f));
            }
            else
            {
                float speed = 40;

                AICar aicar = racerData.transform.GetComponent<AICar>();
                if (aicar)
                {
                    speed *= aicar.aiSkillModifierBase;
                }

                // No racer has finished yet, so the race length must be estimated
                float lapTime = estimatedTrackLength / speed;
                // Example: an estimated length of 800 at speed 40 gives 20 per lap and 60 over 3
                // laps; an AI skill modifier scales the speed first.
                float totalTime = lapTime * lapCount;

                racerData.SetTotalTime(totalTime);
            }
        }
    }

    public float GetTrackAngleForPlayer()
    {
        return points[racerDatas[0].pointIndex].eulerAngles.y;
    }

	public virtual Transform GetNearestPoint(Vector3 position)
	{
		Transform nearestPoint = points[0];
		float nearestDistance = float.MaxValue;
        float distance = 0;

		foreach (Transform point in points)
		{
			distance = Vector3.SqrMagnitude(position - point.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestPoint = point;

            }
		}

		return nearestPoint;
	}

    public Transform GetNearestResetPoint(Vector3 position, int offset = 0)
    {
        int nearestIndex = GetNearestPointIndex(position);
        // Aims 3 points past the nearest one plus offset, wrapping by subtracting pointCount once.
        // Example with 20 points, nearest 18 and offset 0: 21 becomes 1.
        nearestIndex += 3 + offset;
        if (nearestIndex >= pointCount)
        {
            nearestIndex -= pointCount;
        }
        return points[nearestIndex];
    }

	public int GetNearestPointIndex(Vector3 position)
	{
		float nearestDistance = float.MaxValue;
		int nearestIndex = 0;
		float distance;

		for (int i = 0; i < points.Length; i++)
		{
			distance = Vector3.SqrMagnitude(position - points[i].position);
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearestIndex = i;
			}
		}

		return nearestIndex;
	}

    public bool CanReset()
    {
        return positionUpdateEnabled;
    }

	/// <summary>
	/// Player has hit reset button.
	/// </summary>
	public void SuperReset(Car car)
	{
		// The target is the point of the racer ranked directly ahead; -1 for the leader, or when
		// that racer has finished, leaves the car untouched.
		int nextIndex = GetNextPlayerPointIndex(car.id);
        if (nextIndex != -1)
        {
            Transform resetTarget = points[nextIndex];
            // A current index higher than the target means the target lies past the start line, so
            // a lap is counted before moving there.
            if (racerDatas[car.id].pointIndex > nextIndex)
            {
                LapFinished(car.id, racerDatas[car.id]);
            }
            racerDatas[car.id].pointIndex = nextIndex;

            car.Reset(resetTarget, true, true);
        }
	}

	public int GetNextPlayerPointIndex(int racerID)
	{
		RacerData racerData = racerDatas[racerID];
		int currentPosition = racerData.currentPosition;
        int pointIndex = -1;

		if (currentPosition > 0)
		{
			for (int i = 0; i < racerCount; i++)
			{
                if (racerDatas[i].currentPosition == (currentPosition - 1) && !racerDatas[i].finished)
				{
					pointIndex = racerDatas[i].pointIndex;
					break;
				}
			}
		}

        return pointIndex;
	}

	public int GetPointDistanceFromPlayer(int racerID)
	{
		// Positive when the racer is ahead of the player in total points.
		return racerDatas[racerID].totalPointIndex - racerDatas[0].totalPointIndex;
	}

	public int GetLastRacerID()
	{
		int lastRacerID = 0;
		int lastPosition = -1;

		for (int i = 0; i < racerDatas.Length; i++)
		{
			// Picks the unfinished racer with the highest position number, and falls back to id 0
			// if every racer has finished.
			if (lastPosition < racerDatas[i].currentPosition && !racerDatas[i].finished)
			{
				lastRacerID = i;
				lastPosition = racerDatas[i].currentPosition;
			}
		}

		return lastRacerID;
	}
    
    public bool IsCheckpointRace()
    {
        return checkpointSet != null;
    }

    public int GetTotalCheckpoints()
    {
        return IsCheckpointRace() ? checkpointSet.CheckpointCount : 0;
    }

    public bool ShouldShowLaps()
    {
        return raceType != RaceType.Checkpoints && raceType != RaceType.Elimination;
    }

    public float GetWorstRacerTime()
    {
        float worstTime = -1;

        for (int i = 0; i < racerCount; i++)
        {
            if (racerDatas[i].finished)
            {
                float time = racerDatas[i].GetTotalTime();
                if (time > worstTime)
                {
                    worstTime = time;
                }
            }
        }

        return worstTime;
    }

    public float GetBestLapTimeForRacer(int racerID = 0)
    {
        return racerDatas[racerID].bestLapTime;
    }

    public string GetBestLapTimeStringForRacer(int racerID = 0)
    {
        return Timer.FormatTime(GetBestLapTimeForRacer(racerID));
    }

    public float GetTotalTimeForRacer(int racerID = 0)
    {
        return racerDatas[racerID].GetTotalTime();
    }

    public string GetTotalTimeStringForRacer(int racerID = 0)
    {
        return Timer.FormatTime(GetTotalTimeForRacer(racerID));
    }

    void CalcLapTime(RacerData racerData, bool isPlayer)
	{
		// Only laps 0..lapCount-1 have a lapTimes slot; LapFinished calls this before
		// incrementing, so lap 0's time goes to slot 0.
		if (racerData.CurrentLap >= 0 && racerData.CurrentLap < lapCount)
		{
            float time = Timer.time - racerData.lastLapTime;
			
			racerData.lapTimes[racerData.CurrentLap] = time;
            racerData.lastLapTime = Timer.time;
			
            bool isBest = true;
            // A lap is the best unless an earlier lap was strictly faster; example: laps of 62 and
            // 58 make 58 the best, and ties also count as best.
            for (int i = 0; i < racerData.CurrentLap && isBest; i++)
            {
                if (racerData.lapTimes[i] < time)
                {
                    isBest = false;
                }
            }
            if (isBest)
            {
                racerData.bestLapTime = time;

                if (isPlayer)
                {
                    UpdateBestLapTimeDisplayForPlayer(time);
                }
            }
		}
	}

    protected virtual void ShowWrongWay()
    {
        // Showing the warning also enables the track reset button, and HideWrongWay disables it
        // again.
        PlayerHUD.instance.ShowWrongWay();
        PlayerHUD.instance.ToggleResetButton(true, ResetSourceID.Track);
    }

    void HideWrongWay()
    {
        PlayerHUD.instance.HideWrongWay();
        PlayerHUD.instance.ToggleResetButton(false, ResetSourceID.Track);
    }

    public void UpdateBestLapTimeDisplayForPlayer(float time)
    {
        PlayerHUD.instance.BestLapAchieved(time);
    }

    public float GetRacerProgress(int racerID)
    {
        return (float)racerDatas[racerID].totalPointIndex / (float)totalRacePoints;
    }

    public int GetRacerPointIndex(int racerID = 0)
    {
        return racerDatas[racerID].pointIndex;
    }

    public int GetRacerPosition(int racerID = 0)
    {
        return racerDatas[racerID].currentPosition;
    }

    public int GetRacerDisplayLap(int racerID = 0)
    {
        return racerDatas[racerID].displayLap;
    }

    public bool HasPlayerDoneEqualLaps()
    {
        // True when the player's slowest and fastest lap slots are within 3 of each other.
        float longestLap = Mathf.Max(racerDatas[0].lapTimes);
        float shortestLap = Mathf.Min(racerDatas[0].lapTimes);
        return longestLap - shortestLap < 3f;
    }

    public bool HasPlayerBarelyWon()
    {
        // True when racer 1's total exceeds the player's by less than 1, which includes racer 1
        // being faster.
        return racerDatas[1].GetTotalTime() - racerDatas[0].GetTotalTime() < 1f;
    }

    public int GetCurrentPathVariant()
    {
        return paths.currentVariant;
    }
    
    /// <summary>
    /// Per-racer lap and point progress; lapTimes has one slot per lap, and the total time is their
    /// sum.
    /// </summary>
    [Serializable]
	public class RacerData
	{
		public int		id;
		public int		currentPosition;
		int				currentLap = 0;
        public int      displayLap;
        /// <summary>
        /// minLap is the lowest lap allowed, and nextLap is the first lap not yet reached.
        /// </summary>
        int				minLap = -1;
		int				nextLap = 1;
		
		public float[]	lapTimes	= new float[3];
        public float    bestLapTime = -1;
        public float    lastLapTime;

		readonly int		lapCount;
		public int	pointIndex;
		public int	totalPointIndex;

		public Transform transform;
        public bool finished;
        
		public RacerData()
		{
			lapTimes = new float[3];
			this.lapCount = 3;
		}
		
        public RacerData(int id, int lapCount)
        {
            lapTimes = new float[lapCount];
            this.lapCount = lapCount;
            this.id = id;
        }
        
		public RacerData(int lapCount)
		{
			lapTimes = new float[lapCount];
			this.lapCount = lapCount;
		}


		public int CurrentLap
		{
			get { return currentLap; }
			set 
			{ 
				// Rising to a lap sets the floor one below it, so after reaching lap 2 the lap can
				// drop to 1 but no lower.
				if (value > currentLap)
					minLap = value - 1;
				
				// Only a lap reached for the first time advances nextLap and displayLap, and
				// displayLap is capped at lapCount.
				if (value == nextLap)
				{
					nextLap = value + 1;
                    displayLap = value <= lapCount ? value : lapCount;
				}
				
				currentLap = value; 
				
				if (currentLap < minLap)
					currentLap = minLap;
			}
		}

		public int NextLap
		{
			get { return nextLap; }
		}
        
        public float GetTotalTime()
        {
            float time = 0;
            
            for (int i = 0; i < lapTimes.Length; i++)
            {
                time += lapTimes[i];
            }
            return time;
        }

        public void SetTotalTime(float time)
        {
            for (int i = 0; i < lapTimes.Length; i++)
            {
                // Splits a total evenly; example: 60 over 3 laps stores 20 in each slot.
                lapTimes[i] = time / lapTimes.Length;
            }
        }
    }
    
    /// <summary>
    /// One racer's ranking sample: position holds the racer index, point its total points, and
    /// distance the squared distance to its next point.
    /// </summary>
    class PositionResolverData : IComparable<PositionResolverData>
    {
        public int position;
        public int point;
        public float distance;

        public int CompareTo(PositionResolverData other)
        {
            // Compares other to this for points, which gives descending order, then compares
            // distances in ascending order.
            int pointDiff = other.point.CompareTo(point);
            return pointDiff != 0 ? pointDiff : distance.CompareTo(other.distance);
        }

        public override string ToString()
        {
            return "[" + position + "] " + point + " | " + distance;
        }
    }
}
