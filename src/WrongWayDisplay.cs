/*
 * Pulses the wrong-way text by flipping its alpha between 0.5 and 1 each second, starting after
 * one second.
 */
using UnityEngine;

public class WrongWayDisplay : MonoBehaviour
{
	public TextMesh display;
	
	private bool even;
	
	private void Start()
	{
		this.InvokeRepeating(Tick, 1.0f, 1);
	}
	
	private void Tick()
	{
		// Pulsating
		Color col = display.color;
		col.a = (even ? 0.5f : 1);
		even = !even;
		
		display.color = col;
	}
	
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}
}
