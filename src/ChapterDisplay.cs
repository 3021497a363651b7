using UnityEngine;

/// <summary>
/// One chapter in the chapter list: name, completion, and what a locked chapter needs (a level, or
/// completion of the chapter before). Tapping an unlocked one picks it.
/// </summary>
public class ChapterDisplay : ScrollListItem
{
	private const string levelLockPath = "Prefabs/Menu/LevelLockOverlay";
	private const string completionLockPath = "Prefabs/Menu/CompletionLockOverlay";

	public TextMesh nameDisplay;
	public TextMesh completionDisplay;

	private ChapterPane pane;
	private ChapterData chapterData;
	private LockOverlay lockOverlay;

	public void Init(ChapterPane pane, ChapterData data, HorizontalScrollList scrollList)
	{
		this.pane = pane;
		chapterData = data;
		InitButtons(scrollList);
		Refresh();
	}

	public void Refresh()
	{
		nameDisplay.text = chapterData.displayName;
		completionDisplay.text = chapterData.percentComplete + "%";

		if (lockOverlay)
		{
			lockOverlay.Remove();
		}
		lockOverlay = null;
		if (!chapterData.isUnlocked)
		{
			if (!chapterData.IsLevelReqMet(PlayerData.Level))
			{
				LevelLockOverlay levelLock = LevelLockOverlay.Create(levelLockPath, transform);
				levelLock.SetLevel(chapterData.levelToUnlock);
				lockOverlay = levelLock;
			}
			else
			{
				CompletionLockOverlay completionLock = CompletionLockOverlay.Create(completionLockPath, transform);
				completionLock.SetCompletion(chapterData.percentPreviousToUnlock);
				lockOverlay = completionLock;
			}
		}
	}

	private void ChooseAction()
	{
		if (chapterData.isUnlocked)
		{
			pane.ChooseChapter(chapterData);
		}
	}
}
