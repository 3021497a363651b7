using UnityEngine;

/// <summary>
/// Drives the car along its forward axis at a speed built from the drivetrain stats and the
/// driver's inputs, and turns it like a car with a wheelbase: a steady steer gives a circle of the
/// same radius at any speed. Moves through the rigidbody's velocity each physics step.
/// </summary>
public class Drivetrain : MonoBehaviour
{
	public float wheelBase = 2.5f;
	public float coastDeceleration = 3f;
	public float reverseSpeedFactor = 0.3f;
	public float driftSteerFactor = 1.5f;
	public float nitroAccelFactor = 2f;

	// Set every frame by the driver (CarController or AICar).
	public float throttle;
	public float brake;
	public float steer;
	public bool drift;

	public bool forceStop;
	public bool inputEnabled = true;

	/// <summary>
	/// Speed along the car's forward axis; negative when reversing.
	/// </summary>
	public float velo;

	DrivetrainParams dtParams;
	Nitro nitro;
	Rigidbody rb;

	void Awake()
	{
		nitro = GetComponent<Nitro>();
		rb = rigidbody;
	}

	public void SetParams(DrivetrainParams dtParams)
	{
		this.dtParams = dtParams;
	}

	public float MaxSpeed
	{
		get { return dtParams.maxSpeed; }
	}

	void FixedUpdate()
	{
		if (forceStop)
		{
			velo = 0f;
			rb.velocity = Vector3.zero;
			return;
		}

		float dt = Time.fixedDeltaTime;
		float throttleInput = inputEnabled ? throttle : 0f;
		float brakeInput = inputEnabled ? brake : 0f;
		bool boost = inputEnabled && nitro.on;
		float topSpeed = boost ? Mathf.Max(dtParams.maxSpeed, nitro.maxSpeed) : dtParams.maxSpeed;
		float accel = boost ? dtParams.accelPower * nitroAccelFactor : dtParams.accelPower * throttleInput;

		if (brakeInput > 0f)
		{
			// Brakes to a stop, then reverses.
			if (velo > 0f)
				velo = Mathf.Max(0f, velo - dtParams.brakePower * brakeInput * dt);
			else
				velo = Mathf.Max(velo - dtParams.revPower * brakeInput * dt, -dtParams.maxSpeed * reverseSpeedFactor);
		}
		else if (accel > 0f && velo < topSpeed)
		{
			velo = Mathf.Min(velo + accel * dt, topSpeed);
		}
		else
		{
			// Rolls out, or back down to top speed after nitro.
			velo = Mathf.MoveTowards(velo, accel > 0f ? topSpeed : 0f, coastDeceleration * dt);
		}

		bool drifting = inputEnabled && drift;
		if (drifting)
		{
			velo = Mathf.MoveTowards(velo, 0f, coastDeceleration * dt);
		}

		float steerAngle = (inputEnabled ? steer : 0f) * dtParams.steeringAngle * (drifting ? driftSteerFactor : 1f);
		float yawRate = velo * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y + yawRate * dt, 0f);
		rb.velocity = transform.forward * velo;
	}

	/// <summary>
	/// World units are a fifth of the displayed scale; SpeedDisplay doubles this for km/h.
	/// </summary>
	public float GetDisplaySpeed()
	{
		return Mathf.Abs(velo) * 5f;
	}
}
