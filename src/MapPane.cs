/*
 * Shows the maps of one game mode as a horizontal list. A click on a map unlocks it if locked,
 * offers to skip it if on cooldown, or picks it otherwise. The unlock and skip steps each store
 * the map as pending, confirm the spend in a popup, spend again on confirm, then redraw.
 */
using UnityEngine;
using MoPubLib;

public class MapPane : Pane
{
	public Transform scrollListAnchor;

    public HorizontalScrollList scrollList;

	private MapDisplay[] mapDisplays;

	private GameModeData parentMode;

	private MapData mapPendingUnlock;
	private MapData mapPendingSkip;

	public override void Init()
	{
        scrollList.Init();
		base.Init();
	}

	public void Load(GameModeData parentMode)
	{
		this.parentMode = parentMode;
		ClearExisting();
		CreateDisplays();
	}

	/// <summary>
	/// Same as the single-argument Load, then scrolls the list to the given element index.
	/// </summary>
	public void Load(GameModeData parentMode, int element)
	{
		this.parentMode = parentMode;
		ClearExisting();
		CreateDisplays();
        scrollList.FocusElement(element);
	}

	protected override void WillShow()
	{
		base.WillShow();
		Refresh();
	}
	
	public override void Show()
	{
		WillShow();

		// Slides the list in from x -12 to 0 over 0.5 s. Hide sends it to x 12 with a quintic
		// ease-in.
		scrollListAnchor.SetLocalPositionX(-12f);
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 0f, "time", 0.5f) );

		this.Invoke(ShowFinished, 0.5f);
        Refresh();
	}
	
	public override void Hide()
	{
		WillHide();

		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash(
			"x", 12f, "time", 0.5f, "easetype", iTween.EaseType.easeInQuint) );
		
		this.Invoke(HideFinished, 0.5f);
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		iTween.Stop(scrollListAnchor.gameObject);
	}

	/// <summary>
	/// mapDisplays is created only by Load, so Load must have run before this.
	/// </summary>
	public override void Refresh()
	{
		foreach (MapDisplay d in mapDisplays)
		{
			d.Refresh();
		}
	}

	void CreateDisplays()
	{
		mapDisplays = new MapDisplay[parentMode.maps.Length];
		for (int i = 0; i < mapDisplays.Length; ++i)
		{
			mapDisplays[i] = MapDisplay.Create();
			mapDisplays[i].Load(this, parentMode.maps[i], scrollList);
			scrollList.AddElement(mapDisplays[i].transform);
		}

		scrollList.FitBoundsToLength();
	}

	void ClearExisting()
	{
        scrollList.Clear();
	}
	
	/// <summary>
	/// Checks run in order: locked first, then cooldown, so a locked map is never offered a skip.
	/// </summary>
	public void MapClicked(MapData mapData)
	{
		if (!mapData.isUnlocked)
		{
			TryUnlocking(mapData);
		}
		else if (mapData.HasCooldown)
		{
			TrySkippingDelay(mapData);
		}
		else
		{
			ChooseMap(mapData);
		}
	}

	/// <summary>
	/// Free maps unlock straight away. Priced ones are kept pending for the popup callback.
	/// </summary>
	void TryUnlocking(MapData mapData)
	{
		if (!mapData.costToUnlock.HasNoPrices())
		{
			mapPendingUnlock = mapData;
			if (PlayerData.CanSpendResources(mapData.costToUnlock))
			{
				PopupManager.CreateSpendConfirmPopup(mapData.costToUnlock, UnlockPendingMap, null, "Unlock", "Are you sure you want to unlock?", "UNLOCK");
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(mapData.costToUnlock);
			}
		}
		else
		{
			Unlock(mapData);
		}
	}

	void UnlockPendingMap()
	{
		if (mapPendingUnlock && PlayerData.TrySpendingResources(mapPendingUnlock.costToUnlock))
		{
			Unlock(mapPendingUnlock);
		}
	}

	void Unlock(MapData mapData)
	{
		mapData.Unlock();
		Refresh();
	}

	/// <summary>
	/// A free skip clears the cooldown straight away; a priced one follows the same
	/// confirm-then-spend path as unlocking.
	/// </summary>
	void TrySkippingDelay(MapData mapData)
	{
		if (!mapData.costToSkipDelay.HasNoPrices())
		{
			mapPendingSkip = mapData;
			if (PlayerData.CanSpendResources(mapData.costToSkipDelay))
			{
				PopupManager.CreateSpendConfirmPopup(mapData.costToSkipDelay, SkipDelayOnPendingMap, null, "Skip", "Are you sure you want to skip?", "SKIP");
			}
			else
			{
				PopupManager.CreateInsufficientFundsPopup(mapData.costToSkipDelay);
			}
		}
		else
		{
			SkipDelay(mapData);
		}
	}

	void SkipDelayOnPendingMap()
	{
		if (mapPendingSkip && PlayerData.TrySpendingResources(mapPendingSkip.costToSkipDelay))
		{
			SkipDelay(mapPendingSkip);
		}
	}

	void SkipDelay(MapData mapData)
	{
		// The cleared cooldown is saved before the displays redraw.
		mapData.ClearCooldown();
		mapData.Save();
		Refresh();
	}

	public void ChooseMap(MapData mapData)
	{
		MenuControl.instance.MapPicked(mapData);
	}
	
	#region Balloon buttons

	public void RewardsAction()
	{
		MenuControl.instance.ShowRewardsForCurrentGameMode();
	}

	#endregion
}
