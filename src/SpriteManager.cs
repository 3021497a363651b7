using UnityEngine;

/// <summary>
/// The shared menu sprites, set on its prefab; created on first use under the persistent anchor, so
/// both scenes have it.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	const string prefabPath = "Prefabs/SpriteManager";

	static SpriteManager instance;
	public static SpriteManager Instance
	{
		get
		{
			if (instance == null)
				instance = CreationHelper.SpawnLocal<SpriteManager>(prefabPath, PersistentAnchor.Get());
			return instance;
		}
	}

	public Sprite menuButtonLongGray;
	public Sprite menuGoldDark, menuGoldLight;
	public Sprite menuVipDark, menuVipLight;
	public Sprite menuLightGreen, menuLightOrange, menuLightRed;

	/// <summary>
	/// One for each MenuButtonColor, in its order.
	/// </summary>
	public Sprite[] longButtons;

	/// <summary>
	/// One for each GoalTrophy, in its order (None first).
	/// </summary>
	public Sprite[] trophyIcons;

	public Sprite GetLongButton(MenuButtonColor color)
	{
		return longButtons[(int)color];
	}

	public Sprite GetTrophyIcon(GoalTrophy trophy)
	{
		return trophyIcons[(int)trophy];
	}
}
