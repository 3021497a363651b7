/*
 * Spins each transform about z by the speed at its index, per second.
 */
using UnityEngine;

public class LoadingSpinner : MonoBehaviour
{
	public Transform[] spinners;
	public float[] speeds;
	
	void Update()
	{
		for(int i = 0 ; i < spinners.Length ; i++)
			spinners[i].Rotate(0, 0, speeds[i] * Time.deltaTime);
	}
}
