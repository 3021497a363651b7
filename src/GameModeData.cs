/*
 * A game mode inside a chapter that owns maps keyed by id and takes its completion as the rounded
 * mean of its map percents. It stores its unlock flag and each map's data in PlayerPrefs under a
 * key built from the parent chapter id and its own mode id. Init must receive the parent before
 * any save or load, and Init itself loads the stored state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class GameModeData : MonoBehaviour
{
	const char separator = ';';
	/// <summary>
	/// Written as the first field, then passed to each map's Load.
	/// </summary>
	const int saveVersion = 1;
	[HideInInspector]
	public ChapterData parent;
	public GameMode mode;
	public string modeId;
	public string modeName;
	public int percentComplete;
	public bool unlockable;
	public bool isUnlocked;
	public int levelToUnlock;
	public int previousCompletionToUnlock;
	public Price costToUnlock;
	public MapData[] maps;
	public bool isNew;
	public float completedRewardMultiplier;

	public Dictionary<string, MapData> mapsByID = new Dictionary<string, MapData>();

	public void Init(ChapterData parent)
	{
		this.parent = parent;
		foreach(MapData map in maps) {
			mapsByID.Add(map.id, map);
			map.Init(this);
		}
		// Runs after the maps are registered so that the mapsByID lookups during loading find
		// them.
		Load();
	}

	public int MapCount { get { return maps.Length; } }

	public void Unlock()
	{
		isUnlocked = true;
		isNew = true;
		Save();
	}

	public bool CanUnlock(int level) {
		int previousCompletion = parent.GetPreviousModeCompletion(this);
		// A negative previous completion means the mode is not in the parent's list and a negative
		// levelToUnlock means there is no level requirement; e.g. a preceding mode at 60% meets a
		// requirement of 50.
		return !isUnlocked && (previousCompletion < 0 || previousCompletion >= previousCompletionToUnlock) && (levelToUnlock < 0 || levelToUnlock <= level);
	}

	public void SetNotNew()
	{
		isNew = false;
	}

	public void CalcPercent()
	{
		percentComplete = 0;
		foreach (MapData map in maps) {
			percentComplete += map.CompletionPercent;
		}
		// Example: maps at 100, 50 and 0 average to 50.
		percentComplete = Mathf.RoundToInt((float)percentComplete / (float)maps.Length);
	}

	public string GetSaveString()
	{
		// Refreshes percentComplete as a side effect of saving.
		CalcPercent();
		StringBuilder builder = new StringBuilder();
		builder.Append(saveVersion).Append(separator);
		builder.Append(isUnlocked.ToBit());
		foreach (var map in maps) {
			// The layout is "1;unlocked;mapId;mapData;…", so map data must not contain ';' or the
			// pairs shift on load.
			builder.Append(separator).Append(map.id).Append(separator);
			map.AppendSaveTo(builder);
		}
		return builder.ToString();
	}

	public void Save()
	{
		string str = GetSaveString();
		PlayerPrefs.SetString(GetPrefsKey(), str);
		PlayerPrefs.Save();
	}

	public void LoadFromString(string loadedString)
	{
		string[] fields = loadedString.Split(separator);
		int version = int.Parse(fields[0]);
		// Any value other than "1" reads as locked.
		isUnlocked = fields[1] == "1";
		// Id/data pairs start at field 2, after the version and the unlock flag.
		for (int i = 2; i < fields.Length; i+=2) {
			if (mapsByID.ContainsKey(fields[i])) {
				mapsByID[fields[i]].Load(fields[i+1], version);
			}
		}
		CalcPercent();
	}

	public void Load()
	{
		// Read or parse failures are swallowed, leaving the defaults or any maps already loaded.
		try {
			string str = PlayerPrefs.GetString(GetPrefsKey());
			if (!string.IsNullOrEmpty(str)) {
				LoadFromString(str);
			}
		}
		catch (Exception) {
		}
	}

	public string GetID()
	{
		return modeId;
	}

	public string GetDisplayName()
	{
		return modeName;
	}

	private string GetPrefsKey()
	{
		// Example: chapter id "2" and mode id "race" give "ch2grace".
		return "ch" + parent.id + "g" + GetID();
	}

	public MapData GetMap(string id)
	{
		return mapsByID[id];
	}

	public int GetMapIndex(MapData data)
	{
		return System.Array.IndexOf<MapData>(this.maps, data);
	}

	public int GetPrevMapTrophyValue(MapData map)
	{
		// Returns -1 for a map not in this mode, 0 for the first map, and otherwise the previous
		// map's acquired trophy value.
		int index = System.Array.IndexOf<MapData>(this.maps, map);
		if (index != -1) {
			index--;
			if (index >= 0) {
				MapData prevMap = maps[index];
				return prevMap.GetAcquiredTrophyValue();
			}
			return 0;
		}
		return -1;
	}

	public int GetGoldTrophyCount()
	{
		int count = 0;
		for (int i = 0; i < MapCount; i++) {
			if (maps[i].IsGoldTrophyAcquired()) {
				count++;
			}
		}
		return count;
	}

	public int GetHighestPromoOrder()
	{
		int highest = 0;
		// A locked mode contributes 0 whatever its maps hold.
		if (!isUnlocked) {
			return highest;
		}
		for(int i=0; i<maps.Length; i++) {
			if (maps[i].isUnlocked) {
				highest = Mathf.Max(highest, maps[i].promoOrder);
			}
		}
		return highest;
	}

	public MapData GetLastUnlockedMap()
	{
		for (int i = maps.Length-1; i>=0; i--) {
			if (maps[i].isUnlocked) {
				return maps[i];
			}
		}
		return null;
	}
}
