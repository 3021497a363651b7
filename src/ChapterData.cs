/*
 * A chapter groups game modes and keys them by GameMode in gameModesByType, which Init fills while
 * handing itself to each mode as parent. Its completion is the rounded mean of its modes'
 * percents. Unlock checks treat a threshold of zero or less as no requirement. The save string is
 * modeId:modeData pairs, but loading parses each key as the integer value of a GameMode, so a
 * round trip only matches modes whose ids are those integers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChapterData : MonoBehaviour
{
	const char saveSeparator = ':';

	public string id;
	public string displayName;
	public string picName;
	public int percentComplete;
	public bool unlockable;
	public bool isUnlocked;
	public int levelToUnlock;
	public Price costToUnlock;
	public int percentPreviousToUnlock;
	public GameModeData[] gameModes;

	/// <summary>
	/// Init must run only once per chapter, since Add throws on a mode that is already present.
	/// </summary>
	public Dictionary<GameMode, GameModeData> gameModesByType = new Dictionary<GameMode, GameModeData>();

	public void Init()
	{
		foreach(GameModeData gameMode in gameModes) {
			gameModesByType.Add(gameMode.mode, gameMode);
			gameMode.Init(this);
		}
	}

	public void Refresh()
	{
		// Updates each mode's percent but, unlike CalcPercent, leaves the chapter's own
		// percentComplete untouched.
		for(int i=0; i<gameModes.Length; i++) {
			gameModes[i].CalcPercent();
		}
	}

	public void CalcPercent()
	{
		// Example: modes at 100 and 51 sum to 151, and 151 / 2 = 75.5 rounds to 76.
		percentComplete = 0;
		for(int i=0; i<gameModes.Length; i++) {
			gameModes[i].CalcPercent();
			percentComplete += gameModes[i].percentComplete;
		}
		// Average of mode percents, rounded; gameModesByType is filled by Init.
		percentComplete = Mathf.RoundToInt((float)percentComplete / (float)gameModesByType.Count);
	}

	public int ModeCount { get { return gameModes.Length; } }

	public bool IsLevelReqMet(int playerLevel)
	{
		return levelToUnlock <= 0 || levelToUnlock <= playerLevel;
	}

	public bool IsPreviousCompletionReqMet(int previousCompletion)
	{
		return percentPreviousToUnlock <= 0 || percentPreviousToUnlock <= previousCompletion;
	}

	public int GetPreviousModeCompletion(GameModeData gameMode)
	{
		// Returns -1 for a mode not in this chapter, 0 for the first mode, which has no
		// predecessor, and otherwise the preceding mode's percent.
		int index = Array.IndexOf(this.gameModes, gameMode);
		if (index == -1) {
			return -1;
		}
		index--;
		if (index < 0) {
			return 0;
		}
		return gameModes[index].percentComplete;
	}

	public GameModeData GetGameMode(GameMode mode)
	{
		return this.gameModesByType[mode];
	}

	public bool CanUnlockAnyModes(int level)
	{
		bool result = false;
		// Checks every mode with no early exit; the result is true if any single mode can unlock.
		for (int i = 0; i < ModeCount; i++) {
			if (gameModes[i].CanUnlock(level)) {
				result = true;
			}
		}
		return result;
	}

	public int GetGoldTrophyCount()
	{
		int count = 0;
		for (int i = 0; i < ModeCount; i++) {
			count += gameModes[i].GetGoldTrophyCount();
		}
		return count;
	}

	public string GetSaveString()
	{
		string str = gameModes[0].GetID() + saveSeparator + gameModes[0].GetSaveString();
		for (int i = 1; i < gameModes.Length; i++) {
			str += saveSeparator + gameModes[i].GetID() + saveSeparator + gameModes[i].GetSaveString();
		}
		return str;
	}

	public void LoadFromString(string loadedString)
	{
		// A bad number or an odd field count throws, and the exception is swallowed, so modes read
		// before the failure keep their new state: "0:x:1" loads mode 0 and then stops.
		try {
			string[] modes = loadedString.Split(saveSeparator);
			for (int i = 0; i < modes.Length; i+=2) {
				GameMode mode = (GameMode)int.Parse(modes[i]);
				if (gameModesByType.ContainsKey(mode)) {
					gameModesByType[mode].LoadFromString(modes[i+1]);
				}
			}
		}
		catch (Exception) {
		}
	}

	public int GetHighestPromoOrder()
	{
		int highest = 0;
		for(int i=0; i<gameModes.Length; i++) {
			highest = Mathf.Max(highest, gameModes[i].GetHighestPromoOrder());
		}
		return highest;
	}

	public GameModeData GetLastUnlockedMode()
	{
		// Searches from the end, so the latest unlocked mode in array order is returned; null if
		// none is unlocked.
		for(int i=gameModes.Length-1; i>=0; i--) {
			if (gameModes[i].isUnlocked) {
				return gameModes[i];
			}
		}
		return null;
	}
}
