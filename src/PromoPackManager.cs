using System;
using UnityEngine;
using Core;

/// <summary>
/// Runs one timed special offer at a time. A pack starts once the player's sessions, games and
/// game balance meet the requirements and the career has reached the pack's minimum race, for a
/// car not yet owned; it ends at its time or when its car is bought. Each pack is offered once.
/// Kept in PlayerPrefs across restarts.
/// </summary>
public class PromoPackManager : MonoBehaviour
{
	const string currentPrefsKey = "PromoPack";
	const string endTimePrefsKey = "PromoPackEnd";
	const string offeredPrefsKey = "PromoPackOffered";

	public PromoPackData[] packs;
	public PromoPackReq requirements;

	private PromoPackData currentPack;
	private DateTime endTime;

	/// <summary>
	/// Checked on every read: ends a promo whose time is up, or else starts one the player now
	/// qualifies for.
	/// </summary>
	public bool IsPromoOngoing
	{
		get
		{
			Refresh();
			return currentPack != null;
		}
	}

	public PromoPackData CurrentPack { get { return currentPack; } }

	public int SecondsToEnd
	{
		get { return Mathf.Max(0, Mathf.FloorToInt((float)(endTime - DateTime.Now).TotalSeconds)); }
	}

	public void Init()
	{
		string currentId = PlayerPrefs.GetString(currentPrefsKey);
		currentPack = Array.Find(packs, pack => pack.id == currentId);
		endTime = new DateTime(long.Parse(PlayerPrefs.GetString(endTimePrefsKey, "0")));
	}

	public void CarBought(CarModel model)
	{
		if (currentPack != null && currentPack.carModel == model)
			SetCurrent(null);
	}

	private void Refresh()
	{
		if (currentPack != null && SecondsToEnd <= 0)
		{
			SetCurrent(null);
			return;
		}
		if (currentPack != null || Global.SessionCount < requirements.minimumSession ||
			Global.GameCount < requirements.minimumGames || Global.GameBalance < requirements.minimumGameBalance)
			return;

		DataManager dataMgr = DataManager.Instance;
		int highestRace = 0;
		// A locked chapter's maps are not reached yet.
		foreach (ChapterData chapter in dataMgr.chapterDataManager.chapters)
			if (chapter.isUnlocked)
				highestRace = Mathf.Max(highestRace, chapter.GetHighestPromoOrder());

		foreach (PromoPackData pack in packs)
		{
			if (PlayerPrefs.GetInt(offeredPrefsKey + pack.id) == 0 && pack.minimumRace <= highestRace &&
				!dataMgr.carDataManager.FindCarByModel(pack.carModel).isOwned)
			{
				PlayerPrefs.SetInt(offeredPrefsKey + pack.id, 1);
				endTime = DateTime.Now.AddHours(pack.durationHours);
				SetCurrent(pack);
				return;
			}
		}
	}

	private void SetCurrent(PromoPackData pack)
	{
		currentPack = pack;
		PlayerPrefs.SetString(currentPrefsKey, pack != null ? pack.id : "");
		PlayerPrefs.SetString(endTimePrefsKey, endTime.Ticks.ToString());
		PlayerPrefs.Save();
	}
}
