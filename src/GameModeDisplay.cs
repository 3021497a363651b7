using UnityEngine;

/// <summary>
/// One game mode in the mode list: name, completion, and for a locked mode either what it needs (a
/// level, or completion of the mode before) or, once it can be unlocked, its price. Tapping an
/// unlocked or unlockable mode passes it to the pane.
/// </summary>
public class GameModeDisplay : ScrollListItem
{
	private const string prefabPath = "Prefabs/Menu/GameModeDisplay";
	private const string levelLockPath = "Prefabs/Menu/LevelLockOverlay";
	private const string completionLockPath = "Prefabs/Menu/CompletionLockOverlay";

	public TextMesh nameDisplay;
	public TextMesh completionDisplay;
	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIcon;

	private GameModePane pane;
	private GameModeData modeData;
	private LockOverlay lockOverlay;

	public static GameModeDisplay Create()
	{
		return CreationHelper.Spawn<GameModeDisplay>(prefabPath, Vector3.zero);
	}

	public void Load(GameModePane pane, GameModeData data, HorizontalScrollList scrollList, bool refresh)
	{
		this.pane = pane;
		modeData = data;
		InitButtons(scrollList);
		if (refresh)
		{
			Refresh();
		}
	}

	public void Refresh()
	{
		nameDisplay.text = modeData.GetDisplayName();
		completionDisplay.text = modeData.percentComplete + "%";

		if (lockOverlay)
		{
			lockOverlay.Remove();
		}
		lockOverlay = null;
		priceGroup.SetActive(false);
		if (!modeData.isUnlocked)
		{
			if (modeData.levelToUnlock > PlayerData.Level)
			{
				LevelLockOverlay levelLock = LevelLockOverlay.Create(levelLockPath, transform);
				levelLock.SetLevel(modeData.levelToUnlock);
				lockOverlay = levelLock;
			}
			else if (!modeData.CanUnlock(PlayerData.Level))
			{
				CompletionLockOverlay completionLock = CompletionLockOverlay.Create(completionLockPath, transform);
				completionLock.SetCompletion(modeData.previousCompletionToUnlock);
				lockOverlay = completionLock;
			}
			else if (!modeData.costToUnlock.HasNoPrices())
			{
				ShowPrice(modeData.costToUnlock);
			}
		}
	}

	private void ShowPrice(Price price)
	{
		priceGroup.SetActive(true);
		priceIcon.sprite = price.HasGoldPrice() ? SpriteManager.Instance.menuGoldLight : SpriteManager.Instance.menuVipLight;
		priceDisplay.text = (price.HasGoldPrice() ? price.Gold : price.Vip).ToString();
	}

	private void ChooseAction()
	{
		if (modeData.isUnlocked || modeData.CanUnlock(PlayerData.Level))
		{
			pane.GameModeClicked(modeData);
		}
	}
}
