/*
 * Coordinates the race UI with the game controller. Init sets up the countdown, LateInit
 * initialises the HUD, and the escape handler toggles between the pause window and the HUD with
 * its control buttons. Once the race has finished, or the player has chosen the menu, escape no
 * longer pauses or resumes.
 */
using UnityEngine;

public class UIControl : MonoBehaviour
{
	public RaceStartCountdown countdown;
	
	public ControlButtons controlButtons;
	
	public PlayerHUD gameStatus;

	public RaceFinishedOverlay raceFinishedOverlay;
	
	public GameObject menuButton;
	
	public GameObject pauseWindow;
	
	private bool raceFinished = false;
	
	private bool inputEnabled = true;
	
	public void Init()
	{
		countdown.Init();
	}
	
	public void LateInit()
	{
		gameStatus.Init();
	}
	
	public void StartCountdown(int seconds)
	{
		countdown.Play(seconds);
	}
	
	public void SetRaceFinishedText(string text)
	{
		raceFinishedOverlay.SetText(text);
	}
	
	public void SetForRaceFinished()
	{
		menuButton.SetActive(false);
		controlButtons.Toggle(false);
		gameStatus.Toggle(false);
		raceFinishedOverlay.Show(true);
		
		pauseWindow.SetActive(false);
		
		raceFinished = true;
	}
	
	private void TogglePauseWindow(bool enable)
	{
		pauseWindow.SetActive(enable);
		// The pause window and the in-race controls are set as opposites, so only one of them is
		// visible.
		gameStatus.Toggle(!enable);
		controlButtons.Toggle(!enable);
		menuButton.SetActive(!enable);
	}
	
	public void ToggleButtonsAndHUD(bool enable)
	{
		controlButtons.gameObject.SetActive(enable);
		gameStatus.gameObject.SetActive(enable);
	}
	
	public void EscapeAction()
	{
		if (inputEnabled && !raceFinished)
		{
			if (GameController.instance.isPaused)
			{
				ResumeAction();
			}
			else
			{
				PauseAction();
			}
		}
	}
	
	private void PauseAction()
	{
		if (inputEnabled)
		{
			TogglePauseWindow(true);
			GameController.instance.Pause();
		}
	}
	
	private void ResumeAction()
	{
		if (inputEnabled)
		{
			TogglePauseWindow(false);
			GameController.instance.Resume();
		}
	}
	
	private void MenuAction()
	{
		// Input is disabled first, so escape cannot reopen pause while the game returns to the
		// menu.
		inputEnabled = false;
		
		GameController.instance.GoBackToMenu();
		
		pauseWindow.SetActive(false);
		raceFinishedOverlay.Show(false);
	}
}
