/*
 * Lists every achievement from the data manager's achievement manager in a vertical scroll list
 * and offers one claim-all action for their combined unclaimed reward. Init must run first,
 * because it fetches the manager and fills achievDisplays, which Refresh walks each time the pane
 * is shown. Refresh recomputes the pending reward and shows claimGroup only when that reward is
 * non-empty. Promo videos are blocked while the pane is visible and allowed again when it hides.
 */
using UnityEngine;

public class AchievementsPane : Pane
{
	private AchievementManager achievManager;
	private AchievementDisplay[] achievDisplays;
	public VerticalScrollList scrollList;
	private Reward rewardToClaim;
	public GameObject claimGroup;
	public override void Init()
	{
		base.Init();
		achievManager = DataManager.Instance.achievementManager;
		scrollList.Init();
		SpawnAllAchievs();
	}
	protected override void WillShow()
	{
		base.WillShow();
		Refresh();
		InstantVideo.CanShowPromo(false);
	}
	public override void Refresh()
	{
		base.Refresh();
		foreach (AchievementDisplay achievementDisplay in achievDisplays)
		{
			achievementDisplay.Refresh();
		}
		rewardToClaim = achievManager.GetTotalUnclaimedReward();
		ToggleClaimOption(!rewardToClaim.IsEmpty());
	}
	public void SpawnAllAchievs()
	{
		achievDisplays = new AchievementDisplay[achievManager.Count];
		// index keeps each display at the same array position as its achievement in the
		// enumeration.
		int index = 0;
		foreach (Achievement achievement in achievManager.achievements)
		{
			AchievementDisplay achievDisplay = AchievementDisplay.Create(achievement);
			achievDisplays[index] = achievDisplay;
			scrollList.AddElement(achievDisplay.transform, achievDisplay.GetHeight());
			index++;
		}
		scrollList.RefreshEnd();
	}
	protected override void WillHide()
	{
		base.WillHide();
		InstantVideo.CanShowPromo(true);
	}
	public void ToggleClaimOption(bool enable)
	{
		if (enable)
		{
			claimGroup.SetActive(true);
		}
		else
		{
			claimGroup.SetActive(false);
		}
	}
	private void ClaimAllRewards()
	{
		ConfirmClaimAllRewards();
	}
	private void ConfirmClaimAllRewards()
	{
		// Order matters: the reward cached by the last Refresh is granted before rewards are
		// marked claimed, and the final Refresh recomputes it and the claim group's visibility.
		PlayerData.AddReward(rewardToClaim);
		achievManager.MarkRewardsClaimed();
		Refresh();
	}
}
