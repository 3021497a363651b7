using UnityEngine;

/// <summary>
/// Drives the car along the track's points by itself, at its share of the car's top speed.
/// </summary>
public class AICar : MonoBehaviour
{
	/// <summary>
	/// Share of the car's top speed this AI drives at; the racer's skill from the race data.
	/// </summary>
	public float aiSkillModifierBase = 1f;
	/// <summary>
	/// Degrees off the nose at which the AI steers fully.
	/// </summary>
	public float fullSteerAngle = 30f;
	public float pointReachDistance = 6f;

	Car car;
	Drivetrain drivetrain;
	Transform[] points;
	int targetIndex;

	void Awake()
	{
		car = GetComponent<Car>();
		drivetrain = GetComponent<Drivetrain>();
	}

	void Start()
	{
		aiSkillModifierBase = RaceData.current.racers[car.id].aiSkill;
		ForcePointRefresh();
	}

	/// <summary>
	/// Aims at the point after the nearest one; needed after the car is moved.
	/// </summary>
	public void ForcePointRefresh()
	{
		TrackController track = TrackController.instance;
		points = track.points;
		targetIndex = (track.GetNearestPointIndex(transform.position) + 1) % points.Length;
	}

	void Update()
	{
		Vector3 position = transform.position;
		int nextIndex = (targetIndex + 1) % points.Length;
		float targetDist = (points[targetIndex].position - position).sqrMagnitude;
		// Moves on when the point is reached or already passed (the next one is nearer).
		if (targetDist < pointReachDistance * pointReachDistance || (points[nextIndex].position - position).sqrMagnitude < targetDist)
		{
			targetIndex = nextIndex;
		}

		Vector3 toTarget = points[targetIndex].position - position;
		float angle = Mathf.DeltaAngle(transform.eulerAngles.y, Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg);
		drivetrain.steer = Mathf.Clamp(angle / fullSteerAngle, -1f, 1f);
		drivetrain.throttle = drivetrain.velo < drivetrain.MaxSpeed * aiSkillModifierBase ? 1f : 0f;
		drivetrain.brake = 0f;
		drivetrain.drift = false;
	}
}
