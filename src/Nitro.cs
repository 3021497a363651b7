using UnityEngine;

/// <summary>
/// The car's nitro tanks: fill is counted in tanks and burns one tank per timePerTank seconds while
/// on.
/// </summary>
public class Nitro : MonoBehaviour
{
	public int tanks;
	public float fill;
	public float timePerTank;
	/// <summary>
	/// Top speed while the nitro burns.
	/// </summary>
	public float maxSpeed;
	public bool on;

	/// <summary>
	/// Races start with full tanks.
	/// </summary>
	public void SetParams(NitroParams nitroParams)
	{
		maxSpeed = nitroParams.maxSpeed;
		tanks = nitroParams.tanks;
		timePerTank = nitroParams.timePerTank;
		fill = tanks;
	}

	public int TankCount
	{
		get { return tanks; }
	}

	public float FillPercent
	{
		get { return fill / tanks; }
	}

	public void Toggle(bool enable)
	{
		on = enable && fill > 0f;
	}

	public void Refill(float amount)
	{
		fill = Mathf.Min(fill + amount, tanks);
	}

	void FixedUpdate()
	{
		if (on)
		{
			fill -= Time.fixedDeltaTime / timePerTank;
			if (fill <= 0f)
			{
				fill = 0f;
				on = false;
			}
		}
	}
}
