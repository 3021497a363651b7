using UnityEngine;

/// <summary>
/// One racer's car: identity, hit points and damage from collisions, and the switches the race
/// flips on its drivetrain and drivers (the player's CarController or the AICar).
/// </summary>
public class Car : MonoBehaviour
{
	public int id;
	public bool isPlayer;
	public string racerName;

	public int hitPoints;
	public int maxHitPoints;
	public bool canReceiveDamage;
	public bool hasReceivedAnyDamage;

	/// <summary>
	/// Hit points lost per unit of collision speed; bumps slower than minDamageSpeed do no harm.
	/// </summary>
	public float damagePerSpeed = 1f;
	public float minDamageSpeed = 5f;

	/// <summary>
	/// Renderers painted in the car's colour; each takes its own copy of its material, so every
	/// car keeps its own colour.
	/// </summary>
	public Renderer[] paintRenderers;

	Drivetrain drivetrain;
	Nitro nitro;
	CarController controller;
	AICar ai;

	void Awake()
	{
		drivetrain = GetComponent<Drivetrain>();
		nitro = GetComponent<Nitro>();
		controller = GetComponent<CarController>();
		ai = GetComponent<AICar>();
	}

	public void Init(int id, bool isPlayer, string racerName)
	{
		this.id = id;
		this.isPlayer = isPlayer;
		this.racerName = racerName;
		canReceiveDamage = true;
		TogglePlayerControlled(isPlayer);
	}

	public void LoadParams(CarParams carParams)
	{
		maxHitPoints = carParams.hitPoints;
		// Only the player's car carries damage over from earlier races.
		hitPoints = isPlayer ? carParams.currentHitPoints : carParams.hitPoints;
		drivetrain.SetParams(carParams.dtParams);
		nitro.SetParams(carParams.nitroParams);
		foreach(Renderer paint in paintRenderers)
			paint.material.color = carParams.color;
	}

	/// <summary>
	/// Holds the car still (before the start, after exploding).
	/// </summary>
	public void ToggleForceStop(bool enable)
	{
		drivetrain.forceStop = enable;
	}

	/// <summary>
	/// Without input the car rolls out and stops.
	/// </summary>
	public void ToggleInput(bool enable)
	{
		drivetrain.inputEnabled = enable;
	}

	/// <summary>
	/// Off hands the car to the AI, as when the player has finished.
	/// </summary>
	public void TogglePlayerControlled(bool enable)
	{
		controller.enabled = enable;
		ai.enabled = !enable;
	}

	/// <summary>
	/// Puts the car at target, facing its way; placeOnGround drops it onto whatever lies below (track
	/// points may float above the road). Only a super place keeps the car's speed.
	/// </summary>
	public void Reset(Transform target, bool placeOnGround, bool keepSpeed = false)
	{
		Vector3 position = target.position;
		RaycastHit hit;
		if (placeOnGround && Physics.Raycast(position, -target.up, out hit))
		{
			position = hit.point + hit.normal * 0.1f;
		}
		transform.position = position;
		transform.rotation = Quaternion.Euler(0f, target.eulerAngles.y, 0f);
		if (!keepSpeed)
		{
			drivetrain.velo = 0f;
		}
		rigidbody.velocity = transform.forward * drivetrain.velo;
	}

	public void Stop()
	{
		drivetrain.enabled = false;
		rigidbody.velocity = Vector3.zero;
	}

	public void Resume()
	{
		drivetrain.enabled = true;
	}

	public void HealPoints(int amount)
	{
		hitPoints = Mathf.Min(hitPoints + amount, maxHitPoints);
	}

	public void RefillNitro(int amount)
	{
		nitro.Refill(amount);
	}

	public void Explode()
	{
		ToggleForceStop(true);
	}

	void OnCollisionEnter(Collision collision)
	{
		TrackMovingObjectCollider traffic = collision.collider.GetComponent<TrackMovingObjectCollider>();
		if (traffic)
		{
			traffic.Crash();
			GameController.instance.CarCrashed(this);
		}

		float impactSpeed = collision.relativeVelocity.magnitude;
		if (canReceiveDamage && impactSpeed >= minDamageSpeed)
		{
			ReceiveDamage(Mathf.RoundToInt(impactSpeed * damagePerSpeed));
		}
	}

	/// <summary>
	/// The hit that takes the last point reports the car destroyed, once.
	/// </summary>
	void ReceiveDamage(int damage)
	{
		if (hitPoints > 0)
		{
			hitPoints = Mathf.Max(hitPoints - damage, 0);
			hasReceivedAnyDamage = true;
			if (hitPoints == 0)
			{
				GameController.instance.CarDestroyed(this);
			}
		}
	}
}
