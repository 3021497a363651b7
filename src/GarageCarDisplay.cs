using UnityEngine;

/// <summary>
/// One car in the garage list: name, power, whether it is owned, and the level a locked car needs.
/// Tapping it opens the car's details.
/// </summary>
public class GarageCarDisplay : ScrollListItem
{
	private const string prefabPath = "Prefabs/Menu/GarageCarDisplay";
	private const string levelLockPath = "Prefabs/Menu/LevelLockOverlay";

	public TextMesh nameDisplay;
	public TextMesh powerDisplay;
	public GameObject ownedMark;

	private CarData carData;
	private LevelLockOverlay levelLock;

	public static GarageCarDisplay Create()
	{
		return CreationHelper.Spawn<GarageCarDisplay>(prefabPath, Vector3.zero);
	}

	public void Load(CarData data, HorizontalScrollList scrollList)
	{
		carData = data;
		InitButtons(scrollList);
	}

	public void Refresh()
	{
		// Finishes timers that ran out, so the power shown is current.
		carData.Refresh(true);
		nameDisplay.text = carData.displayName;
		powerDisplay.text = carData.GetCurrentPower().ToString();
		ownedMark.SetActive(carData.IsOwned);

		// As in the car details: a car the player's level has not reached shows its unlock level.
		bool isLevelLocked = !carData.IsUnlocked && !carData.CanAutoUnlock(PlayerData.Level);
		if (isLevelLocked && !levelLock)
		{
			levelLock = LevelLockOverlay.Create(levelLockPath, transform);
		}
		if (levelLock)
		{
			levelLock.gameObject.SetActive(isLevelLocked);
			levelLock.SetLevel(carData.unlockLevel);
		}
	}

	private void ShowDetailsAction()
	{
		MenuControl.instance.ShowGarageCar(carData);
	}
}
