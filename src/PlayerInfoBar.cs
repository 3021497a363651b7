using UnityEngine;

/// <summary>
/// Bar showing gold, VIP, level and XP progress; it animates changes while visible and snaps to
/// values while hidden.
/// </summary>
public class PlayerInfoBar : MonoBehaviour {
	public bool isShowing;
	
	public static PlayerInfoBar instance;
	
	public PlayerInfoBarItem goldDisplay;
	public PlayerInfoBarItem vipDisplay;
	public PlayerInfoBarItem levelDisplay;
	public ProgressBar xpBarDisplay;
	public GameObject shopButton;
	
	/// <summary>
	/// The shop button shows only when the shop is allowed and no reward window is up; both setters
	/// recompute it.
	/// </summary>
	private bool isShopAllowed = true;
	public bool IsShopAllowed{
		set{ 
			isShopAllowed = value;
			RefreshShopButton();
		}
	}
	
	private bool isRewardWindowShown;
	public bool IsRewardWindowShown {
		set{
			isRewardWindowShown = value;
			RefreshShopButton();
		}
	}
	
	private int lastXP;	// What was the last xp amount this has seen (so we can tell if it's changed)
	private int lastLevel;	// Same thing, except for level
	
	public void Init(){
		// Init, not Awake, sets the static instance, so instance is null until Init is called.
		instance = this;
	}
	
	void Awake(){
		// A bar that starts inactive treats later changes as immediate until Show is called.
		isShowing = gameObject.activeSelf;
	}
	
	void Start(){
		RefreshImmediate();
		// lastXP and lastLevel must be set before the first ChangedEvent so the first change is
		// measured against real values.
		lastXP = PlayerData.Xp;
		lastLevel = PlayerData.Level;
		
		PlayerData.ChangedEvent += Refresh;
		PlayerData.InsufficientGoldEvent += InsufficientGold;
		PlayerData.InsufficientVipEvent += InsufficientVip;
	}
	
	void OnDestroy(){
		PlayerData.ChangedEvent -= Refresh;
		PlayerData.InsufficientGoldEvent -= InsufficientGold;
		PlayerData.InsufficientVipEvent -= InsufficientVip;
	}
	
	private void Refresh(){
		if( isShowing ){
			RefreshAnimated();
		}
		else{
			RefreshImmediate();
		}
		
		// Last values are updated after the refresh, since RefreshAnimated needs the old level to
		// size the bar's travel.
		lastXP = PlayerData.Xp;
		lastLevel = PlayerData.Level;
	}
	
	private void RefreshImmediate(){		
		goldDisplay.SetImmediate(PlayerData.Gold);
		vipDisplay.SetImmediate(PlayerData.Vip);
		levelDisplay.SetImmediate(PlayerData.Level + 1);	// i.e. 0-9999 XP is Level 1, 10000-19999 XP is Level 2, etc...
		xpBarDisplay.SetImmediate(PlayerData.LevelProgress);
	}
	
	private void RefreshAnimated(){
		goldDisplay.SetAnimated(PlayerData.Gold);
		vipDisplay.SetAnimated(PlayerData.Vip);
		levelDisplay.SetAnimated(PlayerData.Level + 1);	// i.e. 0-9999 XP is Level 1, 10000-19999 XP is Level 2, etc...
		
		// If the player gained XP, increment lxp by the level difference. (i.e. Level 2, XP 1.1, Level 1, XP 0.9 --> 0.9+(2-1) = 1.9)
		if( PlayerData.Xp != lastXP || PlayerData.Level != lastLevel ){
			// Adding levels gained makes the bar pass the end once per level. From level 1 at 0.9
			// to level 2 at 0.1 the target is 0.1 + 1 = 1.1, and ProgressBar wraps it back to 0.1.
			xpBarDisplay.SetAnimated(PlayerData.LevelProgress + (PlayerData.Level - lastLevel));
		}
	}
	
	public void Show(){
		isShowing = true;
		
		gameObject.SetActive(true);
	}
	
	public void Hide(){
		// Stopping snaps each display to its target so nothing is left mid-count while inactive.
		goldDisplay.StopAnimation();
		vipDisplay.StopAnimation();
		levelDisplay.StopAnimation();
		xpBarDisplay.StopAnimation();
		
		isShowing = false;

		gameObject.SetActive(false);
	}
	
	private void InsufficientGold(){
	}
	
	private void InsufficientVip(){
	}
	
	private void ToggleShopButton(bool show){
		shopButton.SetActive(show);
	}
	
	private void DebugExpAction(){
		PlayerData.AddExp(200);
	}
	
	private void ShopAction(){
		MenuControl.instance.ShowShop();
	}
	
	private void RefreshShopButton(){
		ToggleShopButton(isShopAllowed && !isRewardWindowShown);
	}
}
