/*
 * Shows a race loading screen and loads the race's track scene in the background. LoadCurrentRace
 * spawns the screen and fills it from the current race data. It then slides the bars in, fades in
 * a random splash image and plays a random sound. About 1.2 seconds later it starts the
 * asynchronous load. When the load ends, plus one extra second, isLoaded is set and
 * LoadingFinishedEvent fires. The object survives the scene change until Hide fires
 * HidingFinishedEvent and destroys it.
 */
using UnityEngine;
using EventExtensions;
using System.Collections;

public class RaceLoader : MonoBehaviour {

	[System.Serializable]
	public class Splash{
		
		// 16x9 sprite
		public Sprite sprite;
		public SplashEdgeSnap edgeSnap = SplashEdgeSnap.None;

		public enum SplashEdgeSnap{
			None,
			Left,
			Right
		}
	}
	
	private const string prefabPath = "Prefabs/RaceLoader";
	public static RaceLoader instance;
	
	private RaceData raceData;

	private MapData mapData;

	public Transform topGroup;

	public Transform botGroup;

	public TextMesh mapNameDisplay;

	public GameObject lapGroup;

	public TextMesh mapLapsDisplay;

	public TextMesh modeDisplay;

	public TextMesh instructionDisplay;

	public GameObject positionGroup;

	public SpriteRenderer positionIcon;

	public GameObject rewardsGroup;

	public TextMesh rewardGoldDisplay;

	public TextMesh rewardXPDisplay;
	
	public TextMesh rewardVipDisplay;
	
	public TextMesh bonusGoldDisplay;
	
	public TextMesh bonusXPDisplay;
	
	public TextMesh bonusHPDisplay;

	public SpriteRenderer picDisplay;

	public SpriteRenderer bar;

	public bool isLoaded = false;

	private Color fadeColor;

	public AudioClip[] audioClips;

	public Splash[] splashes;

	public bool isVisible = false;

	public Transform barTransform;

	private Vector3 initialBarSize;

	private float fadeInTime = 1.0f;

	private float currentFadeInTime = 1.0f;

	/// <summary>
	/// Stores the spawned loader in the static instance, which IsVisible reads.
	/// </summary>
	public static void LoadCurrentRace(){
		instance = CreationHelper.Spawn <RaceLoader>(prefabPath, new Vector3(0,0,-20));
		instance.Init();
		InstantVideo.CanShowPromo(false);
	}

	void Init(){

		raceData = RaceData.current;
		mapData = raceData.map;
		audio.volume = Options.SoundVolume;
		// The bar's full scale is saved before it is set to zero, so SetBarProgress can later
		// scale from the full width.
		initialBarSize = barTransform.localScale;

		SetBarProgress(0);
		// Keeps the loader alive through the track scene load.
		DontDestroyOnLoad(gameObject);
		LoadPic();
		PlayRandomSound();
		SetDisplays();
		Show();
	}
	
	static public bool IsVisible{get{return instance != null && instance.isVisible;}}

	void LoadPic(){

		Splash splash = splashes.GetRandom();
		picDisplay.sprite = splash.sprite;

		if(splash.edgeSnap != Splash.SplashEdgeSnap.None){
			// Left snap uses -1 and right uses +1. For left, x becomes x + 1.7777778 - UIRange,
			// which moves the image toward the chosen screen edge.
			float edgeModifier = (splash.edgeSnap == Splash.SplashEdgeSnap.Left) ? -1 : 1;
			float camOffset = Device.UIRange * edgeModifier;
			
			Vector3 localPos = picDisplay.transform.localPosition;
			localPos.x = localPos.x - 1.7777778f * edgeModifier + camOffset;
			picDisplay.transform.localPosition = localPos;
		}

	}

	void PlayRandomSound(){
		audio.clip = audioClips.GetRandom();
		audio.Play();
	}

	public static event EventExtensions.EventDelegate HidingFinishedEvent;	
	
	public static event EventExtensions.EventDelegate LoadingFinishedEvent;
	
	void Show(){

		topGroup.SetLocalPositionY(4f);
		botGroup.SetLocalPositionY(-4f);
		fadeColor = picDisplay.color;

		SetPicAlpha(0);

		MoPubLib.iTween.MoveTo (topGroup.gameObject, MoPubLib.iTween.Hash(
			"y", 0.75f,
			"time", 1.0f
			));

		MoPubLib.iTween.MoveTo (botGroup.gameObject, MoPubLib.iTween.Hash(
			"y", -0.75f,
			"time", 1.0f
			));

		gameObject.SetActive(true);
		isVisible = true;
		// The slide tweens take 1 second, so loading starts just after they end.
		this.Reinvoke(ShowFinished, 1.2f);

	}

	void ShowFinished(){
		StartLoading();
	}

	void SetDisplays(){
		mapNameDisplay.text = mapData.displayName;
		int laps = mapData.laps;
		// Lap counts of 10 or more show " - " instead of a number.
		if(laps < 10){
			mapLapsDisplay.text = laps.ToString();
		}else{
			mapLapsDisplay.text = " - ";
		}

		modeDisplay.text = mapData.parent.GetDisplayName();

		instructionDisplay.text = GetInstructionsForRace(raceData.raceType);

		SetPositionStatus();

		SetRewards();

		SetBonus();

		gameObject.SetActive(true);
	}

	void SetPositionStatus(){

		GoalTrophy trophy = mapData.goal.GetTrophy();
		positionIcon.sprite = SpriteManager.Instance.GetTrophyIcon(trophy);

	}

	void SetRewards(){

		Reward reward = mapData.goal.GetTotalNotEarnedReward();
		// The rewards group is hidden when nothing is left to earn on this map.
		if(!reward.IsEmpty()){
			rewardsGroup.SetActive(true);

			rewardGoldDisplay.text = reward.Gold.ToString();
			rewardVipDisplay.text = reward.Vip.ToString();
			rewardXPDisplay.text = reward.Exp.ToString();
		}else{
			rewardsGroup.SetActive(false);
		}

	}

	void SetBonus(){
		bonusGoldDisplay.text = mapData.GetCollectableGold().ToString();
		bonusHPDisplay.text = mapData.GetCollectableHitPoints().ToString();
		bonusXPDisplay.text = mapData.GetCollectableExp().ToString();
	}

	void StartLoading(){
		this.StartCoroutine(Load);
	}

	/// <summary>
	/// Fades the splash in over fadeInTime, for example alpha 0.25 after 0.25 seconds. At the end
	/// it sets full alpha and disables itself.
	/// </summary>
	void Update(){

		if(currentFadeInTime > 0){
			currentFadeInTime -= Time.deltaTime;
			SetPicAlpha(1 - currentFadeInTime / fadeInTime);
		}else{
			SetPicAlpha(1.0f);
			enabled = false;
		}

	}

	void SetPicAlpha(float alpha){
		fadeColor.a = alpha;
		picDisplay.color = fadeColor;	
	}

	IEnumerator Load(){

		Application.backgroundLoadingPriority = ThreadPriority.Low;

		//Create the operation and start loading
		AsyncOperation loadOp = Application.LoadLevelAsync(raceData.GetTrackSceneName());
		
		//Wait until it progresses
		while(loadOp.progress < 1) {
			// The bar follows the load progress, for example progress 0.5 gives half width.
			SetBarProgress(loadOp.progress);
			yield return null;
		}
		
		// Holds one extra second after the load before signalling that it is finished.
		var extraLoadingTime = 1.0f;
		while((extraLoadingTime -= Time.deltaTime) > 0){
			yield return null;
		}
		
		LoadingFinished();
	}
	
	void SetBarProgress(float progress){
		Vector3 newSize = initialBarSize;
		newSize.x *= progress;
		barTransform.localScale = newSize;
	}
	
	void LoadingFinished(){
		isLoaded = true;
		LoadingFinishedEvent.Fire();
	}

	/// <summary>
	/// Fires the hiding event before destroying the object.
	/// </summary>
	public void Hide(){
		HidingFinished();
		Destroy(gameObject);
	}

	void HidingFinished(){
		HidingFinishedEvent.Fire();
	}

	private string GetInstructionsForRace(RaceType type){
		switch (type){
		case RaceType.Classic:
				return "Get to the finish line first";
		case RaceType.Duel:
				return "Race or destroy the opponent";
		case RaceType.Checkpoints:
				return "Go through the checkpoints";
		case RaceType.Destruction:
				return "There can be only one";
		case RaceType.Elimination:
				return "Don't be last when timer reaches 0";
		default:
				// Fallback text for any race type not listed.
				return "Alea iacta est";
		}
	}

}
