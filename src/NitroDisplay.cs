using UnityEngine;

public class NitroDisplay : MonoBehaviour
{
	private Nitro target;
	
	// Tank count and width
	private int tankCount;
	private float tankWidth;
	
	// Refs
	public Transform[] bars;
	
	public Material[] barMats;
	
	public float tankPadding;
	public float progress;
	public float barSize;
	
	private Material mat;
	
	public SpriteRenderer icon;
	
	private bool isOn;
	
	private float scale;
	private float currentFill;
	
	private void Awake()
	{
		scale = transform.localScale.x * 2;
	}
	
	public void SetTarget(Nitro newTarget)
	{
		target = newTarget;
		
		InitForTarget();
		
		SetProgress(target.FillPercent);
	}
	
	private void InitForTarget()
	{
		tankCount = target.TankCount;
		
		// A single tank uses a fixed scale and no padding, overriding the value taken in Awake.
		if (tankCount == 1)
		{
			scale = 16;
			tankPadding = 0.0f;
		}
		
		SetTanks();
		PlaceIcon();
	}
	
	public void Refresh()
	{
		// Eases the gauge toward the real fill instead of jumping, so refills animate over several
		// frames.
		SetProgress(Mathf.Lerp(currentFill, target.FillPercent, 3.0f * Time.deltaTime));		
		
		if (target.on)
		{
			// Flame logic
			foreach (Material m in barMats)
			{
				if (m.HasProperty("_ColorAmp"))
				{
					m.SetFloat("_ColorAmp", 1.3f);
					
					Vector2 ts = m.mainTextureScale;
					ts.x = tankCount;
					m.mainTextureScale = ts;
				}
			}
		}
		else if (target.FillPercent > 0.99f)
		{
			foreach (Material m in barMats)
			{
				if (m.HasProperty("_ColorAmp"))
				{
					// Pulses between 1.0 and 1.2 while the tank is full but not in use.
					float amp = 1.0f + (Mathf.Sin(Time.time * 10) + 1) / 10.0f;
					m.SetFloat("_ColorAmp", amp);
					
					Vector2 ts = m.mainTextureScale;
					ts.x = tankCount;
					m.mainTextureScale = ts;
				}
			}
		}
		else
		{
			foreach (Material m in barMats)
			{
				if (m.HasProperty("_ColorAmp"))
				{
					m.SetFloat("_ColorAmp", 1);
					
					Vector2 ts = m.mainTextureScale;
					ts.x = tankCount;
					m.mainTextureScale = ts;
				}
			}
		}
	}
	
	private void PlaceIcon()
	{
	}
	
	private void SetTanks()
	{
		tankCount = target.TankCount;
		
		foreach (Transform b in bars)
		{
			Vector3 scl = b.localScale;
			
			// Reset any existing scale
			b.localScale = new Vector3(scl.y * tankCount, scl.y, scl.z);
		
			// Move bar up/down
			b.SetLocalPositionY((scl.y * tankCount) / 2);
		}
		
		foreach (Material m in barMats)
		{
			// Shader scale shrinks as tanks are added; with scale 16 and one tank this gives 0.25.
			m.SetFloat("_Scale", 4 / scale / tankCount);
			
			Vector2 ts = m.mainTextureScale;
			ts.x = tankCount;
			
			m.mainTextureScale = ts;
		}
		
		tankWidth = 1.0f - tankPadding * 2;
		// Total bar length in tank units: tanks, their inner gaps and one leading pad. Example: 3
		// tanks with pad 0.1 give 3*0.8 + 0.1 + 0.4 = 2.9.
		barSize = tankCount * tankWidth + tankPadding + 2.0f * tankPadding * Mathf.Max(tankCount - 1, 0);
		
	}
	
	public void SetProgress(float progress)
	{
		currentFill = progress;
		
		// Number of tanks filled
		int numTanks = Mathf.FloorToInt(progress * tankCount);
		
		// We have to do some math. We've allocated space for non-full tanks, so we only want
		// to go up some percentage of the way through that.
		// We already have the count of "no-work" just in the second part of that sum.
		// So just leave it be, but determine a percentage of the available spot we're filling
		float percent = (tankPadding + (progress * tankCount) * tankWidth + 2.0f * tankPadding * (numTanks)) / barSize;
		
		for (int i = 0; i < barMats.Length; i++)
			barMats[i].SetFloat("_Progress", percent);
		
	}
}
