/*
 * Counts down whole seconds from each elimination step's timer, stopping at zero. Awake hides the
 * object, and each new step shows it again.
 */
using UnityEngine;

public class EliminationCountdownDisplay : MonoBehaviour
{
	public TextMesh display;

	int currentTime;

	// Disabled on Awake
	void Awake()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Init must be called from outside to subscribe; OnDestroy removes the handler.
	/// </summary>
	public void Init()
	{
		EliminationControl.EliminationStepStarted += EliminationStepStarted;
	}
	
	public void EliminationStepStarted( int timer )
	{
		gameObject.SetActive(true);
		
		currentTime = timer;
		
		display.text = currentTime.ToString();
		this.ReinvokeRepeating(Tick, 1f, 1f);
	}
	
	public void Tick()
	{
		currentTime--;
		if( currentTime < 0 )
		{
		    currentTime = 0;
		}

		display.text = currentTime.ToString();
	}
	
	void OnDestroy()
	{
		EliminationControl.EliminationStepStarted -= EliminationStepStarted;
	}
}
