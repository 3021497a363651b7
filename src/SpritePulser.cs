/*
 * Pulses a sprite's color between two colors while enabled, and resets it to the first color on
 * Stop.
 */
using UnityEngine;

public class SpritePulser : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public Color from;
	public Color to;
	public float speed;

	public void Play(){
		this.enabled = true;
	}

	void Update(){
		// The sine is mapped from -1..1 to 0..1, so the color swings fully each period of 2π
		// divided by speed.
		spriteRenderer.color = Color.Lerp(from,to,(Mathf.Sin(Time.time * speed) + 1) / 2);
	}

	public void Stop(){
		this.enabled = false;
		spriteRenderer.color = from;
	}
}
