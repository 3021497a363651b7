/*
 * Builds one map's block in the rewards list. Create spawns the prefab, stores the MapData and
 * fills it at once, so Refresh and GetHeight need a display made by Create. Refresh shows the
 * first TotalSteps rows with each step's goal text, trophy, gold, vip, exp and completed mark, and
 * hides the rest.
 */
using UnityEngine;

/// <summary>
/// One map's goal steps in the rewards list: what each step asks, its trophy, its reward, and
/// whether it is done. Rows past the goal's step count are hidden, and the height follows.
/// </summary>
public class MapRewardGroupDisplay : MonoBehaviour
{
	[System.Serializable]
	public class StepRow
	{
		public GameObject group;
		public TextMesh goalDisplay;
		public SpriteRenderer trophyDisplay;
		public TextMesh goldDisplay;
		public TextMesh vipDisplay;
		public TextMesh expDisplay;
		public GameObject completedMark;
	}

	private const string prefabPath = "Prefabs/Menu/MapRewardGroupDisplay";

	public TextMesh nameDisplay;
	public StepRow[] rows;
	public float headerHeight;
	public float rowHeight;

	private MapData mapData;

	public static MapRewardGroupDisplay Create(MapData map)
	{
		MapRewardGroupDisplay display = CreationHelper.Spawn<MapRewardGroupDisplay>(prefabPath, Vector3.zero);
		display.mapData = map;
		display.Refresh();
		return display;
	}

	public float GetHeight()
	{
		// With headerHeight 1, rowHeight 0.5 and 3 steps, the block is 1 + 0.5 × 3 = 2.5 tall.
		return headerHeight + rowHeight * mapData.goal.TotalSteps;
	}

	public void Refresh()
	{
		nameDisplay.text = mapData.displayName;
		Goal goal = mapData.goal;
		for (int i = 0; i < rows.Length; i++)
		{
			StepRow row = rows[i];
			// Hidden rows keep their old texts, and a goal with more steps than rows shows only
			// rows.Length of them.
			row.group.SetActive(i < goal.TotalSteps);
			if (i < goal.TotalSteps)
			{
				Goal.GoalStep step = goal.steps[i];
				row.goalDisplay.text = GetGoalText(goal.type, step.value);
				row.trophyDisplay.sprite = SpriteManager.Instance.GetTrophyIcon(step.trophy);
				row.goldDisplay.text = step.reward.Gold.ToString();
				row.vipDisplay.text = step.reward.Vip.ToString();
				row.expDisplay.text = step.reward.Exp.ToString();
				row.completedMark.SetActive(step.completed);
			}
		}
	}

	private string GetGoalText(GoalType type, int value)
	{
		// DuelWin and any later GoalType reach the default and show Win, ignoring the value.
		switch (type)
		{
		case GoalType.Position:
			return Helper.IntToOrdinal(value);
		case GoalType.Checkpoints:
			return value + " checkpoints";
		default:
			return "Win";
		}
	}
}
