/*
 * A chase camera. Each LateUpdate it sits distance units behind the target along a rotation
 * slerped toward the target's. It lerps its height toward lookTarget's height plus height, then
 * looks at lookTarget. An on-screen button toggles whether the camera rolls with the car's
 * steering, smoothed toward 25 degrees times steer. Awake reads the target's rigidbody and Start
 * its CarController, so target must be assigned before the scene starts.
 */
using UnityEngine;

public class OldCamera : MonoBehaviour {
	
    public float distance = 10;
	public float height = 5;
	public float heightDamping = 2;
	public float rotationDamping = 3;
	
	Vector3 targetDirection = Vector3.forward;
	
	Transform tf;

	Rigidbody targetRb;

	void Awake() {
		tf = transform;
		targetRb = target.rigidbody;
	}

	void Start() {
		input = target.GetComponent<CarController>();
	}
	
	void Update() {
		targetDirection = Vector3.Lerp(targetDirection, targetRb.velocity, Time.smoothDeltaTime*5);
	}
	
	bool allowRotation;
	public Transform target;
	public Transform lookTarget;
	public Vector3 offset;
	public float followSpeedFactor;
	
	public Vector3 rotationOffset;

	float targetRot;
	float currentRot;

	CarController input;
	
	void LateUpdate() {

		// calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = lookTarget.position.y + height;
		
		float currentRotationAngle = tf.eulerAngles.y;
		float currentHeight = tf.position.y;
		
		// damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.smoothDeltaTime);
		
		// the target rotation for the camera
		Quaternion currentRotation = Quaternion.Slerp(tf.rotation, target.rotation, rotationDamping * Time.smoothDeltaTime);
		
		// damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.smoothDeltaTime);
		
		// set the position of the camera on the x-z plane to:
		// distance meters behind it's parent
		tf.position = target.position;

		// The offset runs along the slerped rotation's forward, so the camera lags behind turns at
		// rotationDamping speed.
		tf.position -= currentRotation * Vector3.forward * distance;
		
		// The damped height then replaces the Y that the offset produced.
		tf.SetPositionY(currentHeight);

		// E.g. steer 1 gives a 25° roll target, approached at 2x deltaTime per frame.
		targetRot = input.steer * 25f;
		currentRot = Mathf.Lerp(currentRot, targetRot, Time.deltaTime * 2f);

		if(allowRotation) {
			// The up vector is tipped about the world Z axis by -currentRot, which rolls the view.
			tf.LookAt(lookTarget, Quaternion.Euler(0f, 0f, -currentRot) * Vector3.up);
		}
		else {
			tf.LookAt(lookTarget);
		}

	}

	void OnGUI() {
		// The button sits at screen position (0, 100), 100 by 50 pixels.
		if(GUI.Button (new Rect (0, 100, 100, 50), "CamRot:\n" + allowRotation.ToYesNoString())) {
			allowRotation = !allowRotation;
		}
	}
}
