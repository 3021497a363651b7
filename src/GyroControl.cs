/*
 * A lazily created singleton that turns device tilt into a steering value in [-1, 1]. With a
 * gyroscope, a coroutine reads the x component of gravity each frame. Without one but with an
 * accelerometer, it low-pass filters Input.acceleration.x instead. Either value is clamped to
 * ±xLimit and divided by xLimit, and xLimit follows Options.GyroSensitivity through its change
 * event while running.
 */
using UnityEngine;
using System.Collections;

public class GyroControl : MonoBehaviour {
	
	private static GyroControl instance;

	Gyroscope gyro;
	bool deviceHasGyro;

	/// <summary>
	/// Sensor update interval of 60 Hz.
	/// </summary>
	readonly float accelerometerUpdateInterval = 1.0f / 60.0f;
	float lowPassKernelWidthInSeconds = 0.015f;
	float lowPassFilterFactor = 1.0f;

	bool logState = true;

	Vector3 filteredAccelValue;
	bool deviceHasAccel;

	public float currentInput;
	public float rawX;
	
	public float xLimit = 0.45f;
	
	public static GyroControl Instance {
		get {
			if(instance == null) {
				Create();
			}
			return instance;
		}
	}

	static void Create() {
		instance = CreationHelper.SpawnScriptInstance<GyroControl>();
		instance.Init();
		instance.StartGyro();
	}

	public void Init() {
		deviceHasGyro = SystemInfo.supportsGyroscope;
		if(deviceHasGyro) {
			gyro = Input.gyro;
			gyro.updateInterval = accelerometerUpdateInterval;
			gyro.enabled = false;
			// The filter factor is interval divided by kernel width, e.g. (1/60)/0.015 ≈ 1.11,
			// which Mathf.Lerp clamps to 1.
			lowPassFilterFactor = gyro.updateInterval / lowPassKernelWidthInSeconds;
		} else if (deviceHasAccel = SystemInfo.supportsAccelerometer) {

			lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		}
	}

	public void SensitivityChanged() {
		xLimit = Options.GyroSensitivity;
	}

	public void StartGyro() {
		xLimit = Options.GyroSensitivity;
		// Removing before adding keeps a single subscription when StartGyro is called repeatedly.
		Options.GyroSensitivityChangedEvent -= SensitivityChanged;
		Options.GyroSensitivityChangedEvent += SensitivityChanged;

		if(deviceHasGyro) {
			this.RestartCoroutine(GetGyroState);
		}
		else if(deviceHasAccel){
			this.RestartCoroutine(GetAccelState);
		}
	}

	public void StopGyro() {
		Options.GyroSensitivityChangedEvent -= SensitivityChanged;
		StopAllCoroutines();
		if(deviceHasGyro) {
			gyro.enabled = false;
		}
	}

	IEnumerator GetGyroState() {
		gyro.enabled = true;
		while(true) {
			rawX = gyro.gravity.x;
			// With xLimit 0.45, a gravity x of 0.225 gives 0.5, and any tilt beyond 0.45 gives ±1.
			currentInput = Mathf.Clamp(rawX, -xLimit, xLimit) / xLimit;
			yield return null;
		}
	}

	IEnumerator GetAccelState() {
		// Seeds the filter with the current reading and waits one frame before looping.
		float filteredAccelValue = Input.acceleration.x;
		yield return null;
		while(true) {
			rawX = Input.acceleration.x;
			filteredAccelValue = Mathf.Lerp(filteredAccelValue, rawX, lowPassFilterFactor);
			currentInput = Mathf.Clamp(filteredAccelValue, -xLimit, xLimit) / xLimit;
			yield return null;
		}
	}

	
}
