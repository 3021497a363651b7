/*
 * Runs the start-light sequence by moving the material's texture offset down one fifth per step,
 * with a low beep on each step and a high beep on step 4. The delay before each tick comes from
 * times, indexed by the step just shown.
 */
using UnityEngine;

public class RaceStartCountdown : MonoBehaviour
{
	private Material mat;
	private Vector2 textureOffset;
	
	private int seconds;
	private int currentSecond;
	
	/// <summary>
	/// Index 0 is 0, so the first tick is invoked with no delay.
	/// </summary>
	private float[] times = new float[] { 0f, 1.5f, 1.5f, 1.5f, 1f };
	
	public AudioClip lowClip;
	public AudioClip highClip;
	
	public void Init()
	{
		mat = renderer.material;
		textureOffset = mat.mainTextureOffset;
		
		audio.volume *= Options.SoundVolume;
	}
	
	public void Play( int seconds = 4 )
	{
		currentSecond = 0;
		this.seconds = seconds;
		
		RefreshTexture();
		gameObject.SetActive( true );
		
		
		this.Invoke( Tick, times[ currentSecond ] );
	}
	
	
	void RefreshTexture()
	{
		// Step 3 gives an offset of 0.6; five steps of 0.2 cover the texture's full height.
		textureOffset.y = currentSecond * 0.2f;
		mat.mainTextureOffset = textureOffset;
	}
	
	void Tick()
	{
		currentSecond++;
		audio.clip = currentSecond == 4 ? highClip : lowClip;
		audio.Play();
		
		// With the default of 4, ticks 1 to 4 show new frames and tick 5 hides the object.
		if( currentSecond > seconds )
		{
			this.CancelInvoke();
			gameObject.SetActive( false );
		}
		else {
			RefreshTexture();
			if( times.Length > currentSecond ) {
				this.Invoke( Tick, times[ currentSecond ] );
			}
		}
	}
}
