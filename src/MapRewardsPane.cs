/*
 * Lists the rewards of every map in a game mode. Load rebuilds one group display per map and adds
 * each to a vertical scroll list with that group's height, and Refresh redraws the groups.
 */
using UnityEngine;

public class MapRewardsPane : Pane
{
	public VerticalScrollList scrollList;
	
	private MapRewardGroupDisplay[] groupDisplays;
	
	public override void Init()
	{
		base.Init();
		scrollList.Init();
	}
	
	public void Load(GameModeData modeData)
	{
		ClearDisplays();
		
		groupDisplays = new MapRewardGroupDisplay[modeData.MapCount];
		MapData[] maps = modeData.maps;
		for (int i = 0; i < groupDisplays.Length; ++i)
		{
			groupDisplays[i] = MapRewardGroupDisplay.Create(maps[i]);
			// Each group can have its own height, so the list gets it explicitly when the group is
			// added.
			scrollList.AddElement(groupDisplays[i].transform, groupDisplays[i].GetHeight());
		}
		
		scrollList.RefreshEnd();
	}
	
	public override void Refresh()
	{
		foreach (MapRewardGroupDisplay display in groupDisplays)
		{
			display.Refresh();
		}
	}

	void ClearDisplays()
	{
		scrollList.Clear();
	}
	
	protected override void WillShow()
	{
		base.WillShow();
	}
	
	#region Speech bubble buttons

	private void CloseAction()
	{
		MenuControl.instance.GoBack();
	}

	#endregion
}
