/*
 * Spins the loading circle at 50 degrees per second while active.
 */
using UnityEngine;

public class RaceFinishedLoading : MonoBehaviour
{
	public Transform circle;
	
	public void Toggle( bool enable )
	{
		gameObject.SetActive( enable );
	}
	
	void Update()
	{
		circle.Rotate( 0f,0f, Time.deltaTime * 50f );
	}
}
