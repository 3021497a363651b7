/*
 * Plays background music from a playlist of indices into musicClips. It starts at a random entry
 * and moves to the next entry with wrap-around, scheduling each switch one second after the
 * current clip's length. If the race loader is visible at start, playback waits until it finishes
 * hiding. Volume follows the options music volume through its change event, and FadeOut enables
 * Update to ramp the volume down over fadeTime.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	public AudioClip[] musicClips;
	public AudioSource source;
	private float baseVolume;
	public int[] playlist;
	private int currentPlaylistTrack;
	private float currentFadeTime;
	public float fadeTime = 2f;
	private void Start()
	{
		if (RaceLoader.IsVisible)
		{
			RaceLoader.HidingFinishedEvent += LoaderWillHide;
		}
		else
		{
			PlayRandom();
		}
		// The component stays disabled so that Update runs only during a fade.
		enabled = false;
		// The inspector volume is captured before any scaling, so later changes multiply it and
		// not an already scaled value.
		baseVolume = source.volume;
		source.volume = baseVolume * Options.MusicVolume;
		Options.MusicVolumeChangedEvent += VolumeChanged;
	}
	private void OnDestroy()
	{
		RaceLoader.HidingFinishedEvent -= LoaderWillHide;
		Options.MusicVolumeChangedEvent -= VolumeChanged;
	}
	private void VolumeChanged()
	{
		source.volume = baseVolume * Options.MusicVolume;
	}
	private void LoaderWillHide()
	{
		RaceLoader.HidingFinishedEvent -= LoaderWillHide;
		PlayRandom();
	}
	public void PlayRandom()
	{
		// The integer overload excludes the maximum, so the index always falls within the
		// playlist.
		currentPlaylistTrack = UnityEngine.Random.Range(0, playlist.Length);
		PlayCurrent();
	}
	private void PlayCurrent()
	{
		source.clip = musicClips[playlist[currentPlaylistTrack]];
		source.Play();
		this.Reinvoke(PlayNext, source.clip.length + 1f);
	}
	public void PlayNext()
	{
		currentPlaylistTrack++;
		if (currentPlaylistTrack >= playlist.Length)
		{
			currentPlaylistTrack = 0;
		}
		PlayCurrent();
	}
	public void FadeOut()
	{
		enabled = true;
		currentFadeTime = fadeTime;
	}
	private void Update()
	{
		// With fadeTime 2, the volume is half the options-scaled level after one second; once the
		// timer drops below zero, the component disables itself.
		if (currentFadeTime < 0f)
		{
			currentFadeTime = 0f;
			enabled = false;
		}
		currentFadeTime -= Time.deltaTime;
		source.volume = baseVolume * Options.MusicVolume * (currentFadeTime / fadeTime);
	}
}
