/*
 * Keeps the player's settings as static state with built-in defaults, read from PlayerPrefs by
 * Load and written back together by Save. Setting a volume or the gyro sensitivity fires its
 * change event, so listeners can react at once. The camera, steering and speed-unit fields are
 * plain fields with no event, and their changes show only where they are read.
 */
using UnityEngine;
using EventExtensions;

/// <summary>
/// The player's settings, kept in PlayerPrefs: loaded at start-up, saved when the options pane
/// hides.
/// </summary>
public static class Options
{
	const string soundVolumeKey = "SoundVolume";
	const string musicVolumeKey = "MusicVolume";
	const string gyroSensitivityKey = "GyroSensitivity";
	const string cameraModeKey = "CameraMode";
	const string steeringMethodKey = "SteeringMethod";
	const string speedUnitsKey = "SpeedUnits";

	public static event EventDelegate SoundVolumeChangedEvent;
	public static event EventDelegate MusicVolumeChangedEvent;
	public static event EventDelegate GyroSensitivityChangedEvent;

	/// <summary>
	/// These starting values match the defaults Load passes to PlayerPrefs, so a read before Load
	/// gives first-run values.
	/// </summary>
	static float soundVolume = 1f;
	static float musicVolume = 1f;
	static float gyroSensitivity = 0.45f;

	public static CameraFollowMode CameraMode;
	public static SteeringMethod SteeringMethod;
	public static SpeedDisplayUnits SpeedUnits;

	public static float SoundVolume
	{
		get { return soundVolume; }
		set
		{
			soundVolume = value;
			// The field is set before the event fires, so listeners that read SoundVolume get the
			// new value.
			SoundVolumeChangedEvent.Fire();
		}
	}

	public static float MusicVolume
	{
		get { return musicVolume; }
		set
		{
			musicVolume = value;
			MusicVolumeChangedEvent.Fire();
		}
	}

	/// <summary>
	/// The tilt that gives full steering.
	/// </summary>
	public static float GyroSensitivity
	{
		get { return gyroSensitivity; }
		set
		{
			gyroSensitivity = value;
			GyroSensitivityChangedEvent.Fire();
		}
	}

	/// <summary>
	/// A first run steers by tilt where the device can tilt; a device that cannot always gets
	/// buttons.
	/// </summary>
	public static void Load()
	{
		soundVolume = PlayerPrefs.GetFloat(soundVolumeKey, 1f);
		musicVolume = PlayerPrefs.GetFloat(musicVolumeKey, 1f);
		gyroSensitivity = PlayerPrefs.GetFloat(gyroSensitivityKey, 0.45f);
		CameraMode = (CameraFollowMode)PlayerPrefs.GetInt(cameraModeKey, (int)CameraFollowMode.Normal);
		// Only steering depends on the device: where it cannot tilt, the stored value is ignored,
		// and the next Save writes Buttons over it.
		SteeringMethod = Device.CanTilt() ? (SteeringMethod)PlayerPrefs.GetInt(steeringMethodKey, (int)SteeringMethod.Tilt) : SteeringMethod.Buttons;
		SpeedUnits = (SpeedDisplayUnits)PlayerPrefs.GetInt(speedUnitsKey, (int)SpeedDisplayUnits.KPH);
	}

	public static void Save()
	{
		PlayerPrefs.SetFloat(soundVolumeKey, soundVolume);
		PlayerPrefs.SetFloat(musicVolumeKey, musicVolume);
		PlayerPrefs.SetFloat(gyroSensitivityKey, gyroSensitivity);
		// Enums are stored as their ints, so reordering their members changes what saved numbers
		// mean.
		PlayerPrefs.SetInt(cameraModeKey, (int)CameraMode);
		PlayerPrefs.SetInt(steeringMethodKey, (int)SteeringMethod);
		PlayerPrefs.SetInt(speedUnitsKey, (int)SpeedUnits);
		// Writes to storage now instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}
}
