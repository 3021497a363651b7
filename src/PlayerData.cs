/*
 * Static store of the player's gold, vip, level, xp and premium flag. Changes fire ChangedEvent,
 * and state is saved to PlayerPrefs under one key as a dot-separated string. The Add methods and
 * TrySpendingResources save right away, but TrySpendingGold and TrySpendingVip do not call Save.
 * XP gains run AwardLevels, which can raise the level several times in one call.
 */
using UnityEngine;
using System;
using System.Text;
using EventExtensions;

public static class PlayerData
{
	const string prefsKey = "Player";

	const int version = 1;

	static int gold;
	public static int Gold
	{
		get{return gold;}
		private set{gold = value;}
	}

	static int vip;
	public static int Vip
	{
		get{return vip;}
		private set{vip = value;}
	}
	
	static int level;
	public static int Level
	{
		get{return level;}
		private set{level = value;}
	}

	static int xp;
	public static int Xp
	{
		get{return xp;}
		private set{xp = value;}
	}

	public static float LevelProgress
	{
		get{
			// Fraction of the current level that is done. Example: 50 xp at level 0 gives 50/100 =
			// 0.5.
			return (float)Xp / (float)NextLevelXP();
		}
	}

	static bool premium;

	public static event EventDelegate ChangedEvent;
	public static event EventDelegate InsufficientGoldEvent;
	public static event EventDelegate InsufficientVipEvent;


	public static void AddReward(Reward reward)
	{
		Gold += reward.Gold;
		Vip += reward.Vip;
		Xp += reward.Exp;
		AwardLevels();
		Save();
		ChangedEvent.Fire();
	}

	public static void AddGold(int goldToAdd)
	{
		Gold += goldToAdd;
		DataManager.Instance.achievementManager.AddGoldCollected(goldToAdd);
		Save();
		ChangedEvent.Fire();
	}

	public static void AddVip(int vipToAdd)
	{
		Vip += vipToAdd;
		Save();
		ChangedEvent.Fire();
	}

	public static void AddExp(int xpToAdd)
	{
		Xp += xpToAdd;
		AwardLevels();
		Save();
		ChangedEvent.Fire();
	}
	
	public static bool TrySpendingGold(int goldToSpend)
	{
		if(Gold >= goldToSpend)
		{
			Gold -= goldToSpend;
			ChangedEvent.Fire();
			return true;
		}
		else
		{
			InsufficientGoldEvent.Fire();
			return false;
		}
	}
	
	public static bool TrySpendingVip(int vipToSpend)
	{
		if(Vip >= vipToSpend)
		{
			Vip -= vipToSpend;
			ChangedEvent.Fire();
			return true;
		}
		else
		{
			InsufficientVipEvent.Fire();
			return false;
		}
	}

	public static bool TrySpendingResources(Price priceToSpend)
	{
		return PlayerData.TrySpendingResources(priceToSpend.Gold, priceToSpend.Vip);
	}

	/// <summary>
	/// Both shortfalls are checked before anything is deducted, so neither currency is spent unless
	/// both suffice. When both are short, both events fire.
	/// </summary>
	public static bool TrySpendingResources(int goldToSpend, int vipToSpend)
	{
		bool issueWithVip = Vip < vipToSpend;
		bool issueWithGold = Gold < goldToSpend;

		if(!issueWithVip && !issueWithGold)
		{
			Vip -= vipToSpend;
			Gold -= goldToSpend;
			Save();
			ChangedEvent.Fire();
			return true;
		}
		else
		{
			if(issueWithGold)
			{
				InsufficientGoldEvent.Fire();
			}
			if(issueWithVip)
			{
				InsufficientVipEvent.Fire();
			}
			return false;
		}
	}

	public static bool CanSpendResources(Price priceToSpend)
	{
		return PlayerData.CanSpendResources(priceToSpend.Gold, priceToSpend.Vip);
	}
	
	/// <summary>
	/// Deducts nothing, but still fires the insufficient events just as a failed spend does.
	/// </summary>
	public static bool CanSpendResources(int goldToSpend, int vipToSpend)
	{
		bool issueWithVip = Vip < vipToSpend;
		bool issueWithGold = Gold < goldToSpend;
		if(!issueWithVip && !issueWithGold)
		{
			return true;
		}
		else
		{
			if(issueWithGold)
			{
				InsufficientGoldEvent.Fire();
			}
			if(issueWithVip)
			{
				InsufficientVipEvent.Fire();
			}
			return false;
		}
	}

	public static void Reset()
	{
		Gold = 0;
		// A new player starts with 10 vip.
		Vip = 10;
		Level = 0;
		Xp = 0;
		premium = false;
	}

	public static void Load(string loadedString)
	{
		try
		{
			// The expected format is version.gold.vip.level.xp.premium. If any exception occurs,
			// the values assigned before it stay set.
			int[] intData = Helper.ParseStringToIntArray(loadedString, '.');
			int loadedVersion = intData[0];
			
			Gold = intData[1];
			Vip = intData[2];
			Level = intData[3];
			Xp = intData[4];
			premium = intData[5] == 1;
		}
		catch(Exception)
		{
		}
	}

	public static void Load()
	{
		string data = PlayerPrefs.GetString(prefsKey);
		
		// A missing or empty key starts a fresh player through Reset.
		if(!string.IsNullOrEmpty(data))
			Load(data);
		else
			Reset();
	}

	public static string GetSaveString()
	{
		return version
			+ "." + Gold
				+ "." + Vip
				+ "." + Level
				+ "." + Xp
				+ "." + premium.ToBit();
	}

	public static void Save()
	{
		string saveString = GetSaveString();

		PlayerPrefs.SetString(prefsKey, saveString);
		PlayerPrefs.Save();
	}

	public static bool IsPremium()
	{
		return premium;
	}

	public static void SetPremium()
	{
		premium = true;
		Save();
	}

	static void AwardLevels()
	{
		int levelupXP;
		// Loops so that one large XP gain can award several levels. Each level also grants 1 vip
		// and unlocks cars for that level. Example: at level 0 with 250 xp, 100 is spent to reach
		// level 1 with 150 xp, then 100 more to reach level 2 with 50 xp, which is short of the
		// 150 needed.
		while(Xp >= ( levelupXP = NextLevelXP() ))
		{
			Xp -= levelupXP;
			Level ++;
			Vip ++;
			DataManager.Instance.carDataManager.UnlockCarsByLevel(Level);
		}
	}

	public static int NextLevelXP()
	{
		if(Level == 2)
			return 150;
		
		// Integer division raises the cost every two levels: level 3 needs 200 and level 4 needs
		// 300. Level 2 is special-cased to 150.
		return Level/2*100 + 100;
	}

	public static void DebugClear()
	{
		Gold = 0;
		Vip = 0;
		ChangedEvent.Fire();
		Save();
	}
}
