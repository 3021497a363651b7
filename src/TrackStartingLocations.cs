using UnityEngine;

/// <summary>
/// Places racers on the grid and runs the pre-race camera animation.
/// </summary>
public class TrackStartingLocations : MonoBehaviour
{
	public Camera cinematicCamera;
    private Animator cameraAnimator;
	public RuntimeAnimatorController twoOrLessCarsAnimControl;

    public Transform[] points;

    // The Starting Positions must know if they are gonna be used or not!
    public void Init(int racerCount)
    {
        cameraAnimator = cinematicCamera.GetComponent<Animator>();
        // Freezes the camera animation until PlayPreRaceCamera sets its speed to 1.
        cameraAnimator.speed = 0;

        // Center for 1 car, Middle1 & Middle2 for 2
        if (racerCount == 1)
        {
            // With one racer, the first slot moves halfway between the first two slots so the car
            // starts centred; this needs at least two points.
            points[0].position = (points[0].position + points[1].position) / 2f;
        }
        
        // Modify Spawn Camera Anim Clip for 2 Cars!
        if (racerCount <= 2)
        {
            // One or two racers use a different camera controller suited to a narrower grid.
            cameraAnimator.runtimeAnimatorController = twoOrLessCarsAnimControl;
        }
    }

    public void DisablePreRaceCamera()
    {
        cinematicCamera.enabled = false;
		GameController.instance.cam.Toggle(true);

        // Toggle Buttons ON & Ingame Stuff
		GameController.instance.ui.ToggleButtonsAndHUD( true );
    }

	public void PlayPreRaceCamera()
	{
		cinematicCamera.enabled = true;
		cameraAnimator.speed = 1;

		GameController.instance.cam.Toggle(false);


		// Toggle Buttons OFF & Ingame Stuff. Inform TrackControl.
		GameController.instance.ui.ToggleButtonsAndHUD( false );
		// Lets the background camera follow the cinematic camera while it runs.
		if( TrackBGControl.instance ) {
			TrackBGControl.instance.SetPlayerCamera( cinematicCamera );
		}
	}

    /// <summary>
    /// Hands the view back to the game camera before this object is turned off.
    /// </summary>
    public void PreRaceCameraFinished()
    {
    	GameController.instance.PreRaceCinematicFinished();
		
		cinematicCamera.enabled = false;
		GameController.instance.cam.Toggle(true);
		
        // Obviously no longer needed.
		this.Invoke(Disable, 1f);
    }
    
    private void Disable()
    {
    	gameObject.SetActive(false);
    }

}
