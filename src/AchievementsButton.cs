/*
 * Keeps a shader speed on the button's material in step with whether any achievement is unclaimed,
 * rechecking at start and whenever an achievement is completed or claimed.
 */
using UnityEngine;

public class AchievementsButton : MenuButton
{
	public Material mat;
	public Color from, to;
	public float speed;

	void Start()
	{
		Refresh();

		AchievementManager.AchievementCompleted += AchievementCompleted;
		AchievementManager.AchievementsClaimed += AchievementClaimed;
	}

	void AchievementCompleted(AchievementID achiev)
	{
		Refresh();
	}

	void AchievementClaimed()
	{
		Refresh();
	}

	void Refresh()
	{
		bool hasAnyUnclaimed = DataManager.Instance.achievementManager.HasAnyUnclaimed();
		if(hasAnyUnclaimed)
			mat.SetFloat("_Speed", 2f);
		else
			mat.SetFloat("_Speed", -1);
	}

	void OnDestroy()
	{
		// The events are static, so removing the handlers stops calls into a destroyed button.
		AchievementManager.AchievementCompleted -= AchievementCompleted;
		AchievementManager.AchievementsClaimed -= AchievementClaimed;
	}
}
