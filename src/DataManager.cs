/*
 * Spawns the DataManager prefab under a persistent anchor on first need and initializes its four
 * sub-managers once, in a fixed order. Instance calls Init itself, so callers never have to call
 * it first.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
	const string prefabPath = "Prefabs/DataManager";
	private static DataManager instance = null;
	public static DataManager Instance {
		get {
			if (!initialized) {
				Init();
			}
			return instance;
		}
	}
	public CarDataManager carDataManager;
	public ChapterDataManager chapterDataManager;
	public AchievementManager achievementManager;
	public PromoPackManager promoPackManager;

	private static bool initialized = false;

	public static void Init()
	{
		if (!initialized) {
			instance = CreationHelper.SpawnLocal<DataManager>(prefabPath, PersistentAnchor.Get(), Vector3.zero);
			// Cars load first, then chapters, which initialize their modes and maps, then
			// achievements and promo packs.
			instance.carDataManager.Init();
			instance.chapterDataManager.Init();
			instance.achievementManager.Init();
			instance.promoPackManager.Init();
			initialized = true;
		}
	}
}
