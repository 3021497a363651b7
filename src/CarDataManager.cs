/*
 * Holds the inspector-assigned car records and tracks which one is chosen, storing only that
 * choice index in PlayerPrefs. Init builds a lookup by saveKey and loads every car's state, then
 * restores the stored index, clamped into range and reset to 0 when that car is not owned.
 * Choosing next or previous wraps around the array, and the "Owned" variants skip unowned cars but
 * stop after one full lap. It also writes all cars into one colon-separated key/data string and
 * reads them back, maps car models to 1-based levels, and schedules local notifications on pause
 * or quit for pending upgrades and repairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarDataManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key holding only the chosen car index, not any car's data.
	/// </summary>
	private const string prefsKey = "SavedLastCar";
	private const char saveSeparator = ':';

	private int chosenCarIndex;
    public CarModel[] carModelsByLevel;
    public CarData[] datas;
	/// <summary>
	/// Built by Init; Dictionary.Add throws if two cars share a saveKey.
	/// </summary>
	private Dictionary<string, CarData> carsBySaveKey;
	/// <summary>
	/// Makes Init run once, since both DataManager and LoadFromString call it.
	/// </summary>
	private bool initialized;

	public CarData this[int index] {
		get { return datas[index]; }
		set { datas[index] = value; }
	}

	public int Count { get { return datas.Length; } }
	public CarData LastChosen {
		get { return datas[chosenCarIndex]; }
		set {
			// A car missing from datas becomes index 0, and every set is written to PlayerPrefs at
			// once.
			this.chosenCarIndex = FindCarIndex(value);
			Save();
		}
	}


	public void Init()
	{
		if (!initialized) {
			this.carsBySaveKey = new Dictionary<string, CarData>();
			foreach (CarData data in this.datas) {
				this.carsBySaveKey.Add(data.saveKey, data);
			}
			LoadAll();
			this.initialized = true;
		}
	}

	/// <summary>
	/// Returns 0 instead of -1 for an unknown car, so callers always get an index they can use with
	/// a non-empty array.
	/// </summary>
	public int FindCarIndex(CarData car)
    {
        int index = System.Array.IndexOf<CarData>(this.datas, car);
        if (index == -1) {
            index = 0;
        }
        return index;
    }

    /// <summary>
    /// The loop does not break, so when several cars share a model the last one wins; null when
    /// none match.
    /// </summary>
    public CarData FindCarByModel(CarModel model)
    {
        CarData matchingData = null;
        for (int i = 0; i < this.datas.Length; i++) {
            if (this.datas[i].model == model) {
                matchingData = this.datas[i];
            }
        }
        return matchingData;
    }

    public CarData FindCarDataByIndex(int index)
    {
        return this.datas[index];
    }

    /// <summary>
    /// Wraps from the first car to the last, e.g. index 0 with 5 cars becomes 4; unlike the
    /// LastChosen setter it does not save.
    /// </summary>
    public CarData ChoosePrevious()
    {
        this.chosenCarIndex--;
        if (this.chosenCarIndex < 0) {
            chosenCarIndex = Count-1;
        }
        return LastChosen;
    }

    public CarData ChoosePreviousOwned()
    {
        // The counter caps the search at Count steps, so with no owned car it ends on the starting
        // index after a full lap and returns that car even though it is unowned.
        int counter = this.Count;
        do {
            this.ChoosePrevious();
            counter--;
        }
        while (counter > 0 && !this.LastChosen.IsOwned);
        return LastChosen;
    }

	public CarData ChooseNext()
	{
		this.chosenCarIndex++;
		if (this.chosenCarIndex >= this.Count) {
			this.chosenCarIndex = 0;
		}
		return LastChosen;
	}

    public CarData ChooseNextOwned()
    {
        int counter = this.Count;
        do {
            ChooseNext();
            counter--;
        }
        while (counter > 0 && !this.LastChosen.IsOwned);
        return LastChosen;
    }

    public void UnlockCarsByLevel(int playerLevel)
    {
        for (int i = 0; i < this.datas.Length; i++) {
            // Only cars still locked are tested.
            if (!this.datas[i].isUnlocked && this.datas[i].CanAutoUnlock(playerLevel)) {
                this.datas[i].Unlock();
            }
        }
    }

	private void Save()
	{
		PlayerPrefs.SetInt(prefsKey, chosenCarIndex);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Passes true to each car's Save, then flushes PlayerPrefs once for all of them.
    /// </summary>
    public void SaveAll()
    {
        for (int i = 0; i < this.datas.Length; i++) {
            this.datas[i].Save(true);
        }
        PlayerPrefs.Save();
    }

    public void LoadAll()
    {
        for (int i = 0; i < this.datas.Length; i++) {
            this.datas[i].Load();
        }
		// Pulls a stale stored index back into range, e.g. a stored 7 with 5 cars gives 4.
		chosenCarIndex = Mathf.Clamp(PlayerPrefs.GetInt(prefsKey, 0), 0, Count - 1);
		// An unowned restored car falls back to index 0, whether or not car 0 is owned.
		if (chosenCarIndex >= 0 && !datas[chosenCarIndex].IsOwned) {
			chosenCarIndex = 0;
		}
    }

    public CarModel GetRandomCarModel(int maxLevel)
    {
        // Random.Range with ints excludes the upper bound, so maxLevel 3 picks model index 0 to 2,
        // i.e. levels 1 to 3.
        if (maxLevel > this.carModelsByLevel.Length) {
            maxLevel = this.carModelsByLevel.Length;
        }
        return this.carModelsByLevel[UnityEngine.Random.Range(0, maxLevel)];
    }

    public CarModel GetCarModelByLevel(int level)
    {
        // Levels are 1-based: level 1 reads carModelsByLevel[0].
        return this.carModelsByLevel[level - 1];
    }

    public int GetLevelByCarModel(CarModel targetModel)
    {
        int index = System.Array.IndexOf<CarModel>(this.carModelsByLevel, targetModel);
        // An unknown model reports level 1, the same as the first model.
        if (index == -1) {
            index = 0;
        }
        return index + 1;
    }

    public CarParams GetRandomCarParams()
    {
        int index = UnityEngine.Random.Range(0, this.datas.Length);
        return datas[index].GetRandomParams();
    }

    public CarParams GetRandomCarParams(int upgradeCount)
    {
        int index = UnityEngine.Random.Range(0, this.datas.Length);
        return datas[index].GetRandomParams(upgradeCount);
    }

    public CarParams GetRandomCarParams(CarModel model)
    {
        // The model must belong to some car in datas, because FindCarByModel returns null
        // otherwise.
        CarData car = FindCarByModel(model);
        return car.GetRandomParams();
    }

    public CarParams GetRandomCarParams(CarModel model, int upgradeCount)
    {
        CarData car = FindCarByModel(model);
        return car.GetRandomParams(upgradeCount);
    }

    public CarData GetRandomCar(int maxLevel)
    {
        CarModel model = GetRandomCarModel(maxLevel);
        return FindCarByModel(model);
    }

    public CarData GetCar(int level)
    {
        CarModel model = GetCarModelByLevel(level);
        return FindCarByModel(model);
    }

    public int GetOwnedCarCount()
    {
        int count = 0;
        for(int i=0; i<datas.Length; i++) {
            if (datas[i].IsOwned) {
                count++;
            }
        }
        return count;
    }

    public int GetFullyUpgradedCarCount()
    {
        int count = 0;
        for(int i=0; i<datas.Length; i++) {
            if (datas[i].IsFullyUpgraded()) {
                count++;
            }
        }
        return count;
    }

	/// <summary>
	/// Produces "key:data:key:data…" for every car, e.g. "a:&lt;dataA&gt;:b:&lt;dataB&gt;"; it
	/// needs at least one car, and a car's data must not contain ':' or the pairs shift when read
	/// back.
	/// </summary>
	public string GetSaveString()
	{
		string str = datas[0].saveKey + saveSeparator + datas[0].GetSaveString();
		for (int i = 1; i < datas.Length; i++) {
			str += saveSeparator + datas[i].saveKey + saveSeparator + datas[i].GetSaveString();
		}
		return str;
	}

	/// <summary>
	/// Reads key/data pairs; unknown keys are skipped. An odd number of fields makes fields[i+1] go
	/// out of range.
	/// </summary>
	public void LoadFromString(string loadedString)
	{
		// Makes sure the saveKey lookup exists even when this is called before DataManager has
		// initialized.
		Init();
		string[] fields = loadedString.Split(saveSeparator);
		for(int i = 0; i < fields.Length; i+=2) {
			if (carsBySaveKey.ContainsKey(fields[i])) {
				carsBySaveKey[fields[i]].Load(fields[i+1]);
			}
		}
	}

	void OnApplicationQuit() {
		SetNotifs();
	}

	/// <summary>
	/// Notifications are scheduled only when the app pauses, not when it resumes.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused) {
			SetNotifs();
		}
	}

	private void SetNotifs() {
		foreach(CarData car in datas) {
			if (car.HasUpgradeDelay()) {
				// Each car gets its own notification per pending condition, timed from the current
				// local time plus its remaining seconds.
				DateTime upgradeFinishtime = DateTime.Now.AddSeconds(car.LongestUpgradeDelay);
				Notifications.CreateNotification(upgradeFinishtime, "All your car upgrades have been finished!", "You can race now!");
			}
			if (car.HasRepairDelay()) {
				DateTime repairFinishtime = DateTime.Now.AddSeconds(car.GetRepairTime());
				Notifications.CreateNotification(repairFinishtime, "Your car has been repaired", "You can race now!");
			}
		}
	}
}
