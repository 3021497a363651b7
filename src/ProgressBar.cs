/*
 * Scales a bar's x to a 0-1 fill, animating toward targets above 1 by wrapping past full and
 * playing the level sound at each wrap.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	private float val;
	private float prevVal;
	private float nextVal;
	private float targetVal;
	
	private bool isWrappingAround;
	
	private float animProgress;
	private float speed = 1f;
	
	private bool isBeingAnimated;
	
	public Transform bar;
	private Vector3 barInitialScale;
	private float lastFrameVal;
	
	void Awake(){
		enabled = isBeingAnimated;
		barInitialScale = bar.localScale;
	}
	
	public void SetImmediate(float newVal){
		enabled = false;
		
		val = newVal;
		lastFrameVal = newVal;
		Refresh();
	}
	
	public void SetAnimated(float newVal){
		animProgress = 0;
		nextVal = newVal;
		prevVal = val;
		
		enabled = true;
	}
	
	void Update(){
		if( animProgress < 1 ){
			animProgress += Time.deltaTime * speed;
			
			// Example: from 0.9 toward 1.9, progress 0.2 gives 1.1, wrapped to 0.1; dropping below
			// last frame's 0.9 is what triggers the level sound.
			val = Mathf.Repeat(Mathf.Lerp(prevVal, nextVal, animProgress), 1);
			
			if( lastFrameVal > val ){
				SFXManager.Instance.PlayLevelSound();
			}
			
			lastFrameVal = val;
			
			Refresh();
		}
		else{
			StopAnimation();
		}
	}
	
	public void StopAnimation(bool forced = false){
		if( enabled || forced){
			// Ending at 1.9 leaves the bar at 0.9.
			val = Mathf.Repeat(nextVal, 1);
			lastFrameVal = val;
			enabled = false;
			
			Refresh();
	  	}
	}
	
	private void Refresh(){
		bar.localScale = new Vector3(barInitialScale.x * val, barInitialScale.y, barInitialScale.z);
	}
}
