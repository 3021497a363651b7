/*
 * Shows one achievement as a spawned prefab with its title, description, reward amounts and a
 * colored status light. Create spawns the prefab, stores the achievement and fills every display
 * at once. Refresh can be called again later to re-read the same achievement after its state
 * changes.
 */
using UnityEngine;

public class AchievementDisplay : MonoBehaviour {

	private const string prefabPath = "Prefabs/AchievementDisplay";
	
	private Achievement achievement;
	
	public TextMesh nameDisplay;
	
	public TextMesh descriptionDisplay;

	public SpriteRenderer statusIcon;
	
	public TextMesh rewardGoldDisplay;
	
	public TextMesh rewardVipDisplay;
	
	public TextMesh rewardExpDisplay;
	
	/// <summary>
	/// Spawns the prefab at the origin and initializes it, so the returned display is already
	/// filled in.
	/// </summary>
	public static AchievementDisplay Create(Achievement achievement){
		AchievementDisplay newAchievDisplay = CreationHelper.Spawn <AchievementDisplay>(prefabPath, new Vector3(0,0,0));
		newAchievDisplay.Init(achievement);
		return newAchievDisplay;
	}
	
	private void Init(Achievement achievement){
		this.achievement = achievement;
		Refresh();
	}
	
	/// <summary>
	/// Reads the stored achievement's current values each call, so it must only run after Init has
	/// set the achievement.
	/// </summary>
	public void Refresh(){
		nameDisplay.text = achievement.title;
		descriptionDisplay.text = achievement.description;
		Reward reward = achievement.reward;
		rewardGoldDisplay.text = reward.Gold.ToString();
		rewardExpDisplay.text = reward.Exp.ToString();
		rewardVipDisplay.text = reward.Vip.ToString();
		SetStatusIcon();
	}

	public float GetHeight(){
		return 0.4f;
	}
	
	/// <summary>
	/// Completed and claimed gives green, completed but unclaimed gives orange, and anything not
	/// completed gives red, whatever its claimed flag.
	/// </summary>
	private void SetStatusIcon(){
		if(achievement.completed && achievement.rewardClaimed){
			statusIcon.sprite = SpriteManager.Instance.menuLightGreen;
		}else if(achievement.completed && !achievement.rewardClaimed){
			statusIcon.sprite = SpriteManager.Instance.menuLightOrange;
		}else{
			statusIcon.sprite = SpriteManager.Instance.menuLightRed;
		}
	}
}
