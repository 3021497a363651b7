/*
 * End-of-race overlay with a spinning loader and an optional race-completed picture.
 */
using UnityEngine;

public class RaceFinishedOverlay : MonoBehaviour
{
	public GameObject overlay;
	public TextMesh endTextDisplay;
	
	public RaceFinishedLoading loading;
	public GameObject raceCompletedPic;
	
	public void Show( bool withRaceCompleted = true )
	{
		overlay.SetActive(true);
		loading.Toggle(true);
		// Hide never turns raceCompletedPic off, so once shown it stays active through later
		// Show(false) calls.
		if( withRaceCompleted ) {
			raceCompletedPic.SetActive( true );
		}
	}
	
	public void Show( string label )
	{
		endTextDisplay.text = label;
		Show( true );
	}
	
	public void SetText( string text )
	{
		endTextDisplay.text = text;
	}
	
	public void Hide()
	{
		overlay.SetActive(false);
		loading.Toggle(false);
	}
}
