/*
 * Keeps a camera rig behind and above a target, looking at a point lookHeight above it. Init must
 * run before Toggle: it caches the child Camera and sets the static instance. In Immersive mode it
 * also swaps in the immersive distance and height.
 */
using UnityEngine;

/// <summary>
/// Chase camera behind its target car, closer and lower in the immersive camera mode.
/// </summary>
public class FollowCamera : MonoBehaviour
{
	public static FollowCamera instance;

	public Transform camTransform;

	public float distance = 7f;
	public float height = 3f;
	public float immersiveDistance = 3.5f;
	public float immersiveHeight = 1.5f;
	public float lookHeight = 1f;
	public float rotationDamping = 3f;

	Camera cam;
	Transform target;

	public void Init()
	{
		instance = this;
		cam = GetComponentInChildren<Camera>();
		camTransform = cam.transform;
		if (Options.CameraMode == CameraFollowMode.Immersive)
		{
			distance = immersiveDistance;
			height = immersiveHeight;
		}
	}

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public void Toggle(bool enable)
	{
		cam.enabled = enable;
		enabled = enable;
		if (enable && TrackBGControl.instance)
		{
			TrackBGControl.instance.SetPlayerCamera(cam);
		}
	}

	void LateUpdate()
	{
		// Only yaw lags, closing rotationDamping × deltaTime of the gap per frame (3 × 0.02 s
		// gives 6%). Position is set exactly, and SetTarget must come first.
		float yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		transform.position = target.position + Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, height, -distance);
		transform.LookAt(target.position + Vector3.up * lookHeight);
	}
}
