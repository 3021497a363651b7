using UnityEngine;

public class SpeedDisplay : MonoBehaviour
{
	public TextMesh display;
	
	public TextMesh unitsDisplay;
	
	private Drivetrain target;
	
	private float lastSpeed, currentSpeed;
	
	private float speedFactor;
	
	public void SetTarget(Drivetrain newTarget)
	{
		target = newTarget;
		bool kph = Options.SpeedUnits == SpeedDisplayUnits.KPH;
		unitsDisplay.text = kph ? "KMH" : "MPH";
		
		// If playing in KPH, `speed` must increase by a factor of 2x. Otherwise, by 1.2x
		speedFactor = kph ? 2.0f : 1.2430081f;
		
		Refresh();
		
		// Take current speed display and lerp to that instead of 0.
		lastSpeed = currentSpeed = target.GetDisplaySpeed() * speedFactor;
	}
	
	public void Refresh()
	{
		// Take actual margin speed from drivetrain and convert to the display units
		currentSpeed = target.GetDisplaySpeed() * speedFactor;
		
		// Lerp up to the speed we're going
		float displayedSpeed = Mathf.Lerp(lastSpeed, currentSpeed, Time.deltaTime * 2);
		lastSpeed = displayedSpeed;
		
		display.text = ((int) displayedSpeed).ToString();
	}
}
