using UnityEngine;

/// <summary>
/// One map in the map list: name and trophy held; a locked map shows the level or the previous
/// map's trophy it needs, or its price once those are met; a map on cooldown counts down and shows
/// the skip price. Tapping a map the player may act on passes it to the pane.
/// </summary>
public class MapDisplay : ScrollListItem
{
	private const string prefabPath = "Prefabs/Menu/MapDisplay";
	private const string levelLockPath = "Prefabs/Menu/LevelLockOverlay";
	private const string trophyLockPath = "Prefabs/Menu/TrophyLockOverlay";
	private const string timeLockPath = "Prefabs/Menu/TimeLockOverlay";

	public TextMesh nameDisplay;
	public SpriteRenderer trophyDisplay;
	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIcon;

	private MapPane pane;
	private MapData mapData;
	private LockOverlay lockOverlay;

	public static MapDisplay Create()
	{
		return CreationHelper.Spawn<MapDisplay>(prefabPath, Vector3.zero);
	}

	public void Load(MapPane pane, MapData data, HorizontalScrollList scrollList)
	{
		this.pane = pane;
		mapData = data;
		InitButtons(scrollList);
		Refresh();
	}

	public void Refresh()
	{
		mapData.Refresh();
		// A free map unlocks by itself once the level and the previous map's trophy allow it.
		if (!mapData.isUnlocked && AreRequirementsMet() && mapData.costToUnlock.HasNoPrices())
		{
			mapData.Unlock();
		}

		nameDisplay.text = mapData.displayName;
		trophyDisplay.sprite = SpriteManager.Instance.GetTrophyIcon(mapData.goal.GetTrophy());

		if (lockOverlay)
		{
			lockOverlay.Remove();
		}
		lockOverlay = null;
		priceGroup.SetActive(false);
		if (!mapData.isUnlocked)
		{
			if (mapData.levelToUnlock > PlayerData.Level)
			{
				LevelLockOverlay levelLock = LevelLockOverlay.Create(levelLockPath, transform);
				levelLock.SetLevel(mapData.levelToUnlock);
				lockOverlay = levelLock;
			}
			else if (!mapData.CanAutoUnlock())
			{
				TrophyLockOverlay trophyLock = TrophyLockOverlay.Create(trophyLockPath, transform);
				trophyLock.SetTrophy(mapData.GetTrophyByValue(mapData.prevTrophysToUnlock));
				lockOverlay = trophyLock;
			}
			else
			{
				ShowPrice(mapData.costToUnlock);
			}
		}
		else if (mapData.HasCooldown)
		{
			TimeLockOverlay timeLock = TimeLockOverlay.Create(timeLockPath, transform);
			timeLock.Countdown(mapData.CooldownSeconds);
			lockOverlay = timeLock;
			if (!mapData.costToSkipDelay.HasNoPrices())
			{
				ShowPrice(mapData.costToSkipDelay);
			}
		}
	}

	private bool AreRequirementsMet()
	{
		return mapData.levelToUnlock <= PlayerData.Level && mapData.CanAutoUnlock();
	}

	private void ShowPrice(Price price)
	{
		priceGroup.SetActive(true);
		priceIcon.sprite = price.HasGoldPrice() ? SpriteManager.Instance.menuGoldLight : SpriteManager.Instance.menuVipLight;
		priceDisplay.text = (price.HasGoldPrice() ? price.Gold : price.Vip).ToString();
	}

	private void ChooseAction()
	{
		// A cooldown that ran out while the list was open ends here, so the map is chosen rather
		// than skipped.
		mapData.Refresh();
		if (mapData.isUnlocked || AreRequirementsMet())
		{
			pane.MapClicked(mapData);
		}
	}
}
