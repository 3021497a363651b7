/*
 * Displays an integer as space-grouped text and can count it up or down to a new value over about
 * one second in Update, which runs only while the component is enabled.
 */
using UnityEngine;
using System.Globalization;

public class PlayerInfoBarItem : MonoBehaviour {
	public TextMesh display;
	
	private int val;
	private int prevVal;
	private int nextVal;
	private float animProgress;
	private float speed = 1f;
	
	private bool isBeingAnimated;
	
	private NumberFormatInfo numberFormatter;
	
	void Awake(){
		enabled = isBeingAnimated;
		
		numberFormatter = NumberFormatInfo.InvariantInfo.Clone() as NumberFormatInfo;
		// With a space as group separator, 1234567 prints as "1 234 567".
		numberFormatter.NumberGroupSeparator = " ";
	}
	
	public void SetImmediate(int newVal){
		enabled = false;
		
		val = newVal;
		Refresh();
	}
	
	public void SetAnimated(int newVal){
		// A value already shown and already the target starts no animation; a counter running toward
		// another value is sent back to it.
		if( val != newVal || nextVal != newVal ){
			animProgress = 0;
			nextVal = newVal;
			prevVal = val;
			
			enabled = true;
		}
	}
	
	void Update(){
		if( animProgress < 1 ){
			animProgress += Time.deltaTime * speed;
			
			// The cast truncates: going from 100 to 200 at progress 0.505 gives 150.5, shown as
			// 150.
			val = (int)Mathf.Lerp(prevVal, nextVal, animProgress);
			
			Refresh();
		}
		else{
			val = nextVal;
			Refresh();
			
			enabled = false;
		}
	}
	
	public void StopAnimation(){
		if( enabled ){
			val = nextVal;
			enabled = false;
			
			Refresh();
		}
	}
	
	private void Refresh(){
		display.text = val.ToString("n0", numberFormatter);
	}
}
