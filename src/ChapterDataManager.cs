/*
 * Owns the chapter list, initializes each chapter, and on Refresh recomputes unlock flags so that
 * each chapter depends on the completion of the one before it. A default chapter index is stored
 * in PlayerPrefs. Saving and loading cover only that default chapter's data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterDataManager : MonoBehaviour
{
	private const string prefsKey = "SavedChapterIndex";
	/// <summary>
	/// Number of leading chapters whose unlock flag Refresh leaves as set in the inspector.
	/// </summary>
	private const int baseChapterCount = 1;
	private int defaultChapterIndex;

	public ChapterData[] chapters;
	public Dictionary<string, ChapterData> chaptersByID = new Dictionary<string, ChapterData>();

	public void Init()
	{
		// Clamping to -1..0 allows only chapter 0 or none: a stored 3 becomes 0 and a stored -5
		// becomes -1, which makes HasDefaultChapter false.
		defaultChapterIndex = Mathf.Clamp(PlayerPrefs.GetInt(prefsKey, 0), -1, 0);
		foreach (ChapterData chapter in chapters) {
			chapter.Init();
		}
	}

	public void Refresh()
	{
		foreach (ChapterData chapter in chapters) {
			chapter.CalcPercent();
		}
		// Starts past the base chapter: its unlock state is never recomputed here. Each later
		// chapter depends on the completion of the one before.
		for (int i = baseChapterCount; i < chapters.Length; i++) {
			ChapterData chapter = chapters[i];
			// Level and completion are read at call time, so Refresh has to run again after the
			// player levels up or progress changes.
			chapter.isUnlocked = chapter.unlockable && chapter.IsLevelReqMet(PlayerData.Level) &&
				chapter.IsPreviousCompletionReqMet(chapters[i-1].percentComplete);
		}
	}

	public int Count { get { return this.chapters.Length; } }

	public ChapterData this[int index] {
		get { return chapters[index]; }
		set { chapters[index] = value; }
	}

	public int FindChapterIndex(ChapterData chapter)
	{
		int index = System.Array.IndexOf<ChapterData>(this.chapters, chapter);
		if (index == -1) {
			index = 0;
		}
		return index;
	}

	public bool HasDefaultChapter() { return this.defaultChapterIndex >= 0; }

	public ChapterData Default {
		get { return chapters[defaultChapterIndex]; }
		set {
			// An unknown chapter is stored as 0, and the change is written to PlayerPrefs
			// immediately.
			defaultChapterIndex = FindChapterIndex(value);
			PlayerPrefs.SetInt(prefsKey, this.defaultChapterIndex);
			PlayerPrefs.Save();
		}
	}

	public MapData GetMap(string chapterID, GameMode gameMode, string mapID)
	{
		// Each Dictionary lookup throws KeyNotFoundException if the chapter, mode or map id is not
		// registered.
		return chaptersByID[chapterID].GetGameMode(gameMode).GetMap(mapID);
	}

	public int GetGoldTrophyCount()
	{
		int count = 0;
		for (int i = 0; i < Count; i++) {
			count += chapters[i].GetGoldTrophyCount();
		}
		return count;
	}

	public string GetSaveString()
	{
		// Requires a default chapter; with the index at -1 the array access throws.
		return Default.GetSaveString();
	}

	public void LoadFromString(string loadedString)
	{
		Default.LoadFromString(loadedString);
	}
}
