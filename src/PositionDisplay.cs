/*
 * Shows the followed racer's place as an ordinal and pops it on change. Each new position snaps
 * the scale to 1.2 times the base, and Update eases it back over half a second. Update then
 * disables the component until the next change.
 */
using UnityEngine;

public class PositionDisplay : MonoBehaviour
{
	public TextMesh display;
	
	private Vector3 baseScale, fromScale;
	/// <summary>
	/// Starting at -1 makes the first Set count as a change for any real position.
	/// </summary>
	private int currentPosition = -1;
	private float currentTime;
	private float time = 0.5f;
	
	public void Init(int positionCount)
	{
		baseScale = transform.localScale;
		fromScale = baseScale * 1.2f;
		display.text = Helper.IntToOrdinal(positionCount);
	}
	
	public void Set(int position)
	{
		if (currentPosition != position)
		{
			currentPosition = position;
			// Positions arrive zero-based, so one is added before formatting.
			display.text = Helper.IntToOrdinal(currentPosition + 1);
			
			transform.localScale = fromScale;
			currentTime = 0;
			
			enabled = true;
		}
	}
	
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}
	
	void Update()
	{
		if (currentTime < time)
		{
			// easeInSine runs from fromScale.x at t=0 to baseScale.x at t=1. Dividing by
			// baseScale.x turns this into a factor of 1.2 falling to 1.0 on the whole base scale.
			transform.localScale = baseScale * easeInSine(fromScale.x, baseScale.x,
			                                              currentTime / time) / baseScale.x;
			currentTime += Time.deltaTime;
		}
		else
		{
			transform.localScale = baseScale;
			enabled = false;
		}
	}
	
	private float easeInBack(float start, float end, float value)
	{
		end -= start;
		value /= 1;
		float s = 1.70158f;
		return end * value * value * ((s + 1) * value - s) + start;
	}
	
	private float easeInCirc(float start, float end, float value)
	{
		end -= start;
		return -end * (Mathf.Sqrt(1 - value * value) - 1) + start;
	}
	
	
	private float easeInSine(float start, float end, float value)
	{
		end -= start;
		return -end * Mathf.Cos(value / 1 * (Mathf.PI / 2)) + end + start;
	}
}
