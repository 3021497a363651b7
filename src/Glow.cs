/*
 * Pulses the object's alpha forever. Start makes the material transparent, then FadeIn and FadeOut
 * each tween over half of glowTime and name the other as their completion callback.
 */
using UnityEngine;
using MoPubLib;

public class Glow : MonoBehaviour {
	
	public float glowTime;
	
	// Use this for initialization
	void Start () {
		renderer.material.color = new Color(1,1,1,0);
		FadeIn();
	}
	
	void FadeIn()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", glowTime/2, "oncompletetarget", gameObject, "oncomplete", "FadeOut"));
	}
	void FadeOut()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", glowTime/2, "oncompletetarget", gameObject, "oncomplete", "FadeIn"));
	}
}
