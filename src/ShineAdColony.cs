/*
 * Sweeps the shader's _Progress value from 1.4 toward 0 over shineTime, parks it at -0.4, then
 * repeats after 3 seconds unless stop is set. StopShining cancels both the pending Invoke and a
 * running sweep.
 */
using UnityEngine;
using System.Collections;

public class ShineAdColony : MonoBehaviour {
	
	public float shineTime;
	
	public bool stop;
	
	public bool started;
	
	private float progress;
	
	public void StartShining()
	{	
		StartCoroutine("StartShiningCoroutine");
		if (!started) 
		{
			started = true;
		}
	}
    
    public void StopShining()
    {
        CancelInvoke("StartShining");
        StopCoroutine("StartShiningCoroutine");
    }
	
	IEnumerator StartShiningCoroutine()
	{
		float timePassed = 0;
		while (timePassed < shineTime)
		{
			// For example, with shineTime 2 and 1 s passed, progress is 0.7.
			progress = 1.4f - (timePassed / shineTime) * 1.4f;
			renderer.material.SetFloat("_Progress", progress);
			timePassed += Time.deltaTime;
			yield return null;
		}
		renderer.material.SetFloat("_Progress", -0.4f);
		if (!stop) 
		{
			Invoke("StartShining", 3f);
		}
	}
}
