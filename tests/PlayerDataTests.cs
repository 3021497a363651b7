/*
 * Checks how rewards, level-ups and spending change the static PlayerData profile, and that a
 * profile saved to PlayerPrefs reads back identically after a restart. Each test calls Load first,
 * and the tests show a fresh profile starting with 0 gold and 10 VIP.
 */
using UnityEngine;
using Xunit;

/// <summary>The player's profile: rewards, level-ups, spending and the save string.</summary>
public class PlayerDataTests : GameTest
{
	[Fact]
	public void ARewardAddsCurrenciesAndEachLevelUpGivesOneVip()
	{
		PlayerData.Load();
		PlayerData.AddReward(new Reward(40, 2, 250));

		// 250 xp at level 0: 100 for level 1, 100 for level 2, 50 left; one VIP per level.
		Assert.Equal(40, PlayerData.Gold);
		Assert.Equal(10 + 2 + 2, PlayerData.Vip);
		Assert.Equal(2, PlayerData.Level);
		Assert.Equal(50, PlayerData.Xp);
	}

	[Fact]
	public void AFailedSpendLeavesBothCurrenciesUnchanged()
	{
		PlayerData.Load();
		PlayerData.AddReward(new Reward(100, 0, 0));

		// Gold alone would cover this (100 ≥ 50), but 11 VIP is more than the 10 held, so the
		// spend is refused and gold is not touched either.
		Assert.False(PlayerData.TrySpendingResources(50, 11));
		Assert.Equal(100, PlayerData.Gold);
		Assert.Equal(10, PlayerData.Vip);

		Assert.True(PlayerData.TrySpendingResources(50, 10));
		Assert.Equal(50, PlayerData.Gold);
		Assert.Equal(0, PlayerData.Vip);
	}

	[Fact]
	public void TheProfileComesBackFromPlayerPrefsAfterARestart()
	{
		PlayerData.Load();
		// 120 xp at level 0 gives one level-up with 20 xp left, so the profile holds 70 gold, 14
		// VIP (10 + 3 + 1), level 1 and 20 xp before saving.
		PlayerData.AddReward(new Reward(70, 3, 120));
		string saved = PlayerData.GetSaveString();

		Restart();
		PlayerData.Load();

		Assert.Equal(saved, PlayerData.GetSaveString());
		Assert.Equal("1.70.14.1.20.0", saved);
	}
}
