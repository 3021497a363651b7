/*
 * Shows a lock overlay for a car, either as a live countdown of repair and upgrade time or as the
 * level needed to unlock it. ShowTimeLock stores both counters and ticks them once a second, and
 * Hide stops that ticking along with hiding the overlay.
 */
using UnityEngine;

public class CarDetailsLock : MonoBehaviour {

	public GameObject timeDisplayGroup;

	public TextMesh timeDisplay;

	private int repairSecondsToGo;
	
	private int upgradeSecondsToGo;

	public GameObject levelDisplayGroup;
	
	public TextMesh levelDisplay;

	/// <summary>
	/// Tick runs once right away so the text appears without a one-second gap, then repeats every
	/// second.
	/// </summary>
	public void ShowTimeLock(int repairDelay, int upgradeDelay){
		gameObject.SetActive(true);
		timeDisplayGroup.SetActive(true);
		levelDisplayGroup.SetActive(false);
		repairSecondsToGo = repairDelay;
		upgradeSecondsToGo = upgradeDelay;
		Tick();
		this.ReinvokeRepeating(Tick, 1f, 1f);
	}

	/// <summary>
	/// Each counter shows and counts down only while it is above zero. For example, repair 3 and
	/// upgrade 0 shows only the repair part. When both are running, they are joined with " , ".
	/// Once both reach zero, the text is empty but ticking goes on until Hide.
	/// </summary>
	private void Tick(){
		string content = string.Empty;
		if(repairSecondsToGo > 0){
			content = "Repairing: " + Helper.SecondsToTimeString(repairSecondsToGo);
			repairSecondsToGo--;
		}

		if(upgradeSecondsToGo > 0){
			if(content.Length > 0){
				content += " , Upgrading: " + Helper.SecondsToTimeString(upgradeSecondsToGo);
			}else{
				content = "Upgrading: " + Helper.SecondsToTimeString(upgradeSecondsToGo);
			}
			upgradeSecondsToGo--;
		}
		timeDisplay.text = content;
	}

	public void ShowLevelLock(int level, Price priceToUnlock){
		gameObject.SetActive(true);
		timeDisplayGroup.SetActive(false);
		levelDisplayGroup.SetActive(true);
		// Shows the level plus one, so a stored level of 0 displays as 1.
		levelDisplay.text = (level + 1).ToString();
	}

	public void Hide(){
		gameObject.SetActive(false);
		this.CancelInvoke(Tick);
	}
}
