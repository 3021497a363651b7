/*
 * Spawns the tutorial prefab and plays an intro: the group slides in from x 4, the underlay fades
 * to 0.6 alpha, and the steering picture wobbles. A button press is accepted only after that fade
 * completes. Hiding slides the group to x -4 and fades the underlay out. When that fade finishes,
 * the window destroys itself and then runs the finished callback.
 */
using System;

using UnityEngine;

using MoPubLib;


public class TutorialWindow : MonoBehaviour {
	
	private const string prefabPath = "Prefabs/Tutorial";
	
	public GameObject group, underlay, steeringPic;
	
	// Is the window active and not in the process of animating
	// to/from a showing/hidden state
	private bool isShowing;
	
	public Action finishedAction;

	public static TutorialWindow Create(Transform parent, Action finishedAction)
	{
		TutorialWindow tw = CreationHelper.SpawnLocal<TutorialWindow>(prefabPath,
		                                                              parent);
		// The callback is assigned within Create, before Start plays the intro.
		tw.finishedAction = finishedAction;
		return tw;
	}

	void Start ()
	{
		Play();
	}
	
	// Play the animation of the window coming up.
	private void Play()
	{
		iTween.RotateBy(
			steeringPic,
			iTween.Hash(
				"z", 0.05f,
			    "time", 0.5f,
				"looptype", iTween.LoopType.pingPong,
				"space", Space.Self,
				"islocal", true,
				"easetype", iTween.EaseType.easeInOutSine
			    )
			);
		
		underlay.renderer.material.SetAlpha(0.0f);
		
		// ignoretimescale keeps these tweens running even when Time.timeScale is zero.
		iTween.FadeTo(underlay,
			iTween.Hash(
				"amount", 0.60f,
				"time", 0.5f,
				"ignoretimescale", true,
				"oncompletetarget", gameObject,
				"oncomplete", "ShowFinished"
			    )
			);
		
		group.transform.SetLocalPositionX(4.0f);
 		
		iTween.MoveTo(group,
			iTween.Hash(
				"x", 0f,
				"time", 0.5f,
				"ignoretimescale", true
			    )
			);
	}
	
	
	private void ShowFinished()
	{
		isShowing = true;
	}		
	
	private void ButtonPressed()
	{
		// Presses made before the opening fade completes are ignored.
		if (isShowing)
			Hide();
	}
	
	// Hide the window.
	private void Hide()
	{
		iTween.FadeTo(underlay,
			iTween.Hash(
				"amount", 0f,
				"time", 0.5f,
				"ignoretimescale", true,
				"oncompletetarget", gameObject,
				"oncomplete", "HideFinished"
			    )
			);
		
		iTween.MoveTo(group,
			iTween.Hash(
				"x", -4f,
				"time", 0.5f,
				"ignoretimescale", true
			    )
			);
	}
	
	private void HideFinished()
	{
		Destroy(gameObject);
		
		if (finishedAction != null)
		{
			finishedAction();
		}
	}
}
