/*
 * Builds the game-mode list for one chapter. Load clears the scroll list and creates one display
 * per mode, and clicks on a display either continue to that mode or run the unlock flow. Show and
 * Hide slide the list anchor in from the left and out to the right.
 */
using UnityEngine;
using MoPubLib;

public class GameModePane : Pane
{
	private ChapterData parentChapter;

	private GameModeDisplay[] displays; 

	public Transform scrollListAnchor;
    public HorizontalScrollList scrollList;
	private GameModeData gameModePendingUnlock;

	public string paneTitle = "Tap to Choose Your Mode";
	
	public override void Init()
	{
        scrollList.Init();
		base.Init();
	}
	
	/// <summary>
	/// Must run before the pane is shown with content. Refresh does nothing until a chapter and
	/// displays exist.
	/// </summary>
	public void Load(ChapterData parentChapter, bool refresh = true)
	{
		this.parentChapter = parentChapter;
		parentChapter.Refresh();
		EraseLast();
		LoadNewDisplays();
	}
	
	protected override void WillShow()
	{
		base.WillShow();
		Refresh();
	}
	
	public override void Show()
	{
		WillShow();
		
		// Starts the list 4 units to the left and slides it to 0 over 0.5 s, matching the
		// ShowFinished delay.
		scrollListAnchor.SetLocalPositionX(-4f);
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 0f, "time", 0.5f) );

		this.Invoke(ShowFinished, 0.5f);
	}
	
	public override void Hide()
	{
		WillHide();

		// The exit is quicker than the entry: 0.25 s to x 4, with HideFinished stopping the tween
		// at the same time.
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 4f, "time", 0.25f, "easetype", iTween.EaseType.easeInCubic) );
		
		this.Invoke(HideFinished, 0.25f);
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		iTween.Stop(scrollListAnchor.gameObject);
	}

	public override void Refresh()
	{
		if (parentChapter != null && displays != null)
		{
			parentChapter.Refresh();
			foreach (GameModeDisplay d in displays)
			{
				d.Refresh();
			}
		}
	}

	void EraseLast()
	{
        scrollList.Clear();
	}
	
	void LoadNewDisplays(bool refresh = true)
	{
		displays = new GameModeDisplay[parentChapter.ModeCount];
		for (int i = 0; i < displays.Length; ++i)
		{
			GameModeDisplay d = GameModeDisplay.Create();
			d.Load(this, parentChapter.gameModes[i], scrollList, true);
            scrollList.AddElement(d.transform);
			displays[i] = d;
		}

        scrollList.FitBoundsToLength();
	}

	/// <summary>
	/// A mode with no prices unlocks straight away. A priced one is kept as pending, because the
	/// popup callback takes no arguments.
	/// </summary>
	void TryUnlocking(GameModeData gameMode)
	{
		if (!gameMode.costToUnlock.HasNoPrices())
		{
			gameModePendingUnlock = gameMode;
			if (PlayerData.CanSpendResources(gameMode.costToUnlock))
			{
				PopupManager.CreateSpendConfirmPopup(gameMode.costToUnlock, UnlockPendingGameMode, null, "Unlock", "Are you sure you want to unlock?", "UNLOCK");
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(gameMode.costToUnlock);
			}
		}
		else
		{
			Unlock(gameMode);
		}
	}

	void UnlockPendingGameMode()
	{
		// Spends only once confirmed, and unlocks only if the spend succeeds.
		if (gameModePendingUnlock && PlayerData.TrySpendingResources(gameModePendingUnlock.costToUnlock))
		{
			Unlock(gameModePendingUnlock);
		}
	}

	void Unlock(GameModeData gameMode)
    {
		gameMode.Unlock();
		Refresh();
    }

	public void ShowUnlockedPopup()
	{
	}

	public void GameModeClicked(GameModeData clickedMode)
	{
		if (clickedMode.isUnlocked)
		{
			GameModeChosen(clickedMode);
		}
		else
		{
			TryUnlocking(clickedMode);
		}
	}

	public void GameModeChosen(GameModeData chosenMode)
	{
		MenuControl.instance.GameModePicked(chosenMode);
	}

	#region Balloon buttons

	private void ShowChapters()
	{
		MenuControl.instance.ShowPane(PaneType.ChooseChapter, true);
	}

	public void LevelupWindowHidden()
	{
		Refresh();
	}

	#endregion
}
