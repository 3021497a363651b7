/*
 * Lazily created singleton that plays the button and bonus sounds at their prefab volumes scaled
 * by the sound option, rescaling whenever that option changes.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
	const string prefabPath = "Prefabs/SFXManager";
	public AudioSource buttonSound, bonusSound;
	public float buttonVolume, bonusVolume;

	static SFXManager instance;
	public static SFXManager Instance
	{
		get
		{
			if(instance == null)
				Create();
			return instance;
		}
	}

	public static void Create()
	{
		instance = CreationHelper.SpawnLocal<SFXManager>(prefabPath, PersistentAnchor.Get());
	}

	void Start()
	{
		// Prefab volumes are read once as bases, so each refresh multiplies the base rather than
		// the last result: base 0.8 at option 0.5 gives 0.4.
		buttonVolume = buttonSound.volume;
		bonusVolume = bonusSound.volume;
		RefreshVolumes();
		
		Options.SoundVolumeChangedEvent += RefreshVolumes;
	}

	void OnDestroy()
	{
		Options.SoundVolumeChangedEvent -= RefreshVolumes;
	}

	public void PlayButtonSound()
	{
		buttonSound.Play();
	}

	public void PlayLevelSound()
	{

	}

	public void PlayBonusSound()
	{
		bonusSound.Play();
	}

	void RefreshVolumes()
	{
		buttonSound.volume = buttonVolume * Options.SoundVolume;
		bonusSound.volume = bonusVolume * Options.SoundVolume;
	}
}
