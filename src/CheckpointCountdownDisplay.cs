/*
 * Shows a whole-second countdown started by CountdownFrom and ticking once per second; the object
 * stays hidden until the first countdown starts.
 */
using UnityEngine;

public class CheckpointCountdownDisplay : MonoBehaviour
{
    public TextMesh display;

    int currentTime;

	// Disabled on Awake
    void Awake()
    {
		gameObject.SetActive(false);
    }

    public void CountdownFrom( int time )
    {
        gameObject.SetActive(true);

        currentTime = time;
        display.text = currentTime.ToString();
        this.ReinvokeRepeating(Tick, 1f, 1f);
    }

    public void Tick()
    {
		currentTime--;

		// Ticks keep arriving after zero; the clamp only holds the shown value at 0.
		if( currentTime < 0 )
		{
		    currentTime = 0;
		}

		display.text = currentTime.ToString();
    }
}
