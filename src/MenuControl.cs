using UnityEngine;
using System.Collections.Generic;
using Core;

/// <summary>
/// The menu scene's start class: shows one pane at a time, keeps the history Back walks, and holds
/// the career choice (chapter, mode, map) that a race is built from.
/// </summary>
public class MenuControl : MonoBehaviour
{
	public static MenuControl instance;

	/// <summary>
	/// False while a pane shows or hides; menu buttons ignore touches then.
	/// </summary>
	public static bool inputEnabled = true;

	public MainPane mainPane;
	public GaragePane garagePane;
	public CarDetailsPane carDetailsPane;
	public ChapterPane chapterPane;
	public GameModePane gameModePane;
	public MapPane mapPane;
	public MapRewardsPane mapRewardsPane;
	public ResultsPane resultsPane;
	public ShopPane shopPane;
	public OptionsPane optionsPane;
	public AchievementsPane achievementsPane;

	public PlayerInfoBar playerInfoBar;
	public MenuDefaultTopBar topBar;

	private Pane[] panes;
	private Pane currentPane;
	private List<Pane> history;
	private int transitionCount;

	private ChapterData currentChapter;
	private GameModeData currentMode;
	private MapData currentMap;

	void Awake()
	{
		Global.Init();

		instance = this;
		inputEnabled = true;
		history = new List<Pane>();
		panes = new Pane[] { mainPane, garagePane, carDetailsPane, chapterPane, gameModePane, mapPane,
			mapRewardsPane, resultsPane, shopPane, optionsPane, achievementsPane };

		playerInfoBar.Init();
	}

	void Start()
	{
		Global.LateInit();

		// Every pane is set up at once, since the mode, map and rewards panes are loaded before
		// their first show and their lists need Init for that.
		foreach (Pane pane in panes)
		{
			pane.Init();
			pane.gameObject.SetActive(false);
		}

		if (RaceData.IsCurrentFinished())
		{
			ShowRaceChoice(RaceData.current.map);
			ShowPane(resultsPane, false);
		}
		else
		{
			ShowPane(mainPane, false);
		}
		// A played game is only counted by a race, so the prompt comes when the menu returns after one.
		if (RatingManager.hasPlayedAGame)
			RatingManager.TryShowing();
	}

	void OnDestroy()
	{
		foreach (Pane pane in panes)
		{
			pane.WillDestroy();
		}
		// The track scene's buttons read the same flag.
		inputEnabled = true;
	}

	#region Panes

	public void ShowPane(PaneType type, bool addToHistory)
	{
		ShowPane(System.Array.Find(panes, pane => pane.type == type), addToHistory);
	}

	/// <summary>
	/// A pane that cannot hide is asked to get ready instead, and nothing else happens; the next
	/// call tries again. Returns whether the pane was shown.
	/// </summary>
	private bool ShowPane(Pane pane, bool addToHistory)
	{
		if (pane == currentPane)
		{
			return false;
		}
		if (currentPane != null)
		{
			if (!currentPane.CanHide())
			{
				currentPane.PrepareToHide();
				return false;
			}
			if (addToHistory)
			{
				history.Add(currentPane);
			}
			currentPane.Hide();
		}

		currentPane = pane;
		StartTransition();
		if (pane == chapterPane)
		{
			DataManager.Instance.chapterDataManager.Refresh();
			chapterPane.Refresh();
		}
		topBar.label.text = GetTitle(pane);
		pane.Show();
		return true;
	}

	/// <summary>
	/// At the first pane there is nothing to go back to.
	/// </summary>
	public void GoBack()
	{
		if (history.Count > 0 && ShowPane(history[history.Count - 1], false))
		{
			history.RemoveAt(history.Count - 1);
		}
	}

	public void PaneShown(Pane pane)
	{
		EndTransition();
		EscapeButtonHandler.Register(pane);
	}

	public void PaneWillHide(Pane pane)
	{
		StartTransition();
		EscapeButtonHandler.Deregister(pane);
	}

	public void PaneHidden(Pane pane)
	{
		EndTransition();
	}

	private void StartTransition()
	{
		transitionCount++;
		inputEnabled = false;
	}

	private void EndTransition()
	{
		transitionCount--;
		inputEnabled = transitionCount == 0;
	}

	private string GetTitle(Pane pane)
	{
		if (pane == chapterPane)
		{
			return chapterPane.paneTitle;
		}
		if (pane == gameModePane)
		{
			return gameModePane.paneTitle;
		}
		return string.Empty;
	}

	public void ShowShop()
	{
		ShowPane(shopPane, true);
	}

	public void ShowOptions()
	{
		ShowPane(optionsPane, true);
	}

	public void ShowGalleryWindow()
	{
		optionsPane.galleryWindow.Show();
	}

	/// <summary>
	/// Shows the running promo pack's car in the car details pane. Its one caller, the main pane's
	/// button, passes false.
	/// </summary>
	public void ShowPromo(bool fromStart)
	{
		carDetailsPane.SetForPromo();
		ShowPane(carDetailsPane, true);
	}

	#endregion

	#region Cars

	public void ShowGarageCar(CarData car)
	{
		// Chosen, so the details' arrows cycle on from this car.
		DataManager.Instance.carDataManager.LastChosen = car;
		ShowCarDetails(car, CarDetailFlow.Garage);
	}

	private void ShowCarDetails(CarData car, CarDetailFlow flow)
	{
		carDetailsPane.ClearPromo();
		carDetailsPane.LoadCarDetails(car, flow);
		ShowPane(carDetailsPane, true);
	}

	public void ChooseNextCar()
	{
		carDetailsPane.LoadCarDetails(DataManager.Instance.carDataManager.ChooseNext());
	}

	public void ChoosePreviousCar()
	{
		carDetailsPane.LoadCarDetails(DataManager.Instance.carDataManager.ChoosePrevious());
	}

	public void ChooseNextOwnedCar()
	{
		carDetailsPane.LoadCarDetails(DataManager.Instance.carDataManager.ChooseNextOwned());
	}

	public void ChoosePreviousOwnedCar()
	{
		carDetailsPane.LoadCarDetails(DataManager.Instance.carDataManager.ChoosePreviousOwned());
	}

	#endregion

	#region Career

	public void ShowSinglePlayer()
	{
		ChapterDataManager chapters = DataManager.Instance.chapterDataManager;
		if (chapters.HasDefaultChapter())
		{
			ChapterPicked(chapters.Default);
		}
		else
		{
			ShowPane(chapterPane, true);
		}
	}

	public void ChapterPicked(ChapterData chapter)
	{
		currentChapter = chapter;
		gameModePane.Load(chapter);
		ShowPane(gameModePane, true);
	}

	public void GameModePicked(GameModeData mode)
	{
		currentMode = mode;
		mapPane.Load(mode);
		ShowPane(mapPane, true);
	}

	public void ShowRewardsForCurrentGameMode()
	{
		mapRewardsPane.Load(currentMode);
		ShowPane(mapRewardsPane, true);
	}

	public void MapPicked(MapData map)
	{
		currentMap = map;
		ShowCarDetails(DataManager.Instance.carDataManager.LastChosen, CarDetailFlow.Race);
	}

	/// <summary>
	/// Starts the race on the chosen map; a car below the map's recommended power gets the
	/// insufficient power window first, unless forced by Play anyway.
	/// </summary>
	public void CarPicked(CarData car, bool force)
	{
		int requiredPower = currentMap.mapAIData.recommendedPower;
		if (!force && car.GetCurrentPower() < requiredPower)
		{
			carDetailsPane.ShowInsufficientPowerWindow(requiredPower);
			return;
		}

		DataManager.Instance.carDataManager.LastChosen = car;
		DataManager.Instance.chapterDataManager.Default = currentChapter;

		RaceData.CreateForMap(currentMap, currentMode, car);
		// Stays off while the loader covers the menu; OnDestroy turns it back on.
		inputEnabled = false;
		RaceLoader.LoadCurrentRace();
	}

	/// <summary>
	/// Goes to the last unlocked map of the last unlocked mode in the default chapter.
	/// </summary>
	public void ChooseHighestRace()
	{
		ChapterDataManager chapters = DataManager.Instance.chapterDataManager;
		ChapterData chapter = chapters.HasDefaultChapter() ? chapters.Default : chapters[0];
		ShowRaceChoice(chapter.GetLastUnlockedMode().GetLastUnlockedMap());
		ShowPane(mapPane, false);
	}

	public void LeftResults()
	{
		ShowPane(mapPane, false);
	}

	/// <summary>
	/// Loads the map's mode and its map list focused on it, with the history Back takes from there
	/// (main, then modes).
	/// </summary>
	private void ShowRaceChoice(MapData map)
	{
		currentMap = map;
		currentMode = map.parent;
		currentChapter = currentMode.parent;

		gameModePane.Load(currentChapter);
		mapPane.Load(currentMode, map.GetIndex());

		history.Clear();
		history.Add(mainPane);
		history.Add(gameModePane);
	}

	#endregion
}
