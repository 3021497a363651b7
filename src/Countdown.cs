/*
 * Shows a countdown that ends in "GO!", one step per second, with each step faded and scaled in
 * and then faded out through iTween. Init must run before Play, because the routine uses the
 * cached transform, material and text mesh. Play activates the object, OnEnable restarts the
 * routine, and the routine deactivates the object when it finishes.
 */
using UnityEngine;
using System.Collections;
using MoPubLib;

public class Countdown : MonoBehaviour
{
	#region FADE PARAMS
	private Hashtable fadeFromParams = iTween.Hash(
		"amount", 0f,
		"time", 0.15f
	);
	
	private Hashtable scaleParams = iTween.Hash(
		"scale", new Vector3(0.5f,0.5f,0.5f),
		"time", 0.3f,
		"islocal", true
	);
	
	/// <summary>
	/// The 0.2 second delay keeps each number fully visible for part of its step before it fades
	/// out.
	/// </summary>
	private Hashtable fadeToParams = iTween.Hash(
		"amount", 0f,
		"time", 0.15f,
		"delay", 0.2f
	);
	#endregion
	
	private Transform tf;
	private GameObject go;
	
	private Vector3 initialScale;
	
	private Material mat;
	
	private TextMesh display;
	public AudioClip[] soundClips;
	private AudioSource audioSource;
	
	public void Init()
	{
		tf = transform;
		go = gameObject;
		
		display = GetComponent<TextMesh>();
		
		mat = renderer.material;
		
		initialScale = tf.localScale;
	}
	
	private int seconds;
	
	public void Play( int seconds = 4 )
	{
		go.SetActive( true );
		// Setting seconds after activation still works, because the routine waits one second
		// before it reads the value.
		this.seconds = seconds;
	}
	
	void OnEnable()
	{
		this.RestartCoroutine( PlayRoutine );
	}
	
	IEnumerator PlayRoutine()
	{
		mat.SetAlpha( 0f );
		yield return new WaitForSeconds( 1f );
		
		
		// With the default of 4 this shows 3, 2, 1, then GO!.
		for( int i = seconds - 1; i >= 0; i-- )
		{
			tf.localScale = initialScale;
			
			if( i != 0 ) {
				display.text = i.ToString();
			} else {
				display.text = "GO!";
			}
			
			mat.SetAlpha( 1f );
			iTween.FadeFrom( go, fadeFromParams );
			iTween.ScaleFrom( go, scaleParams );
			iTween.FadeTo( go, fadeToParams );
			
			yield return new WaitForSeconds( 1f );
		}
		
		go.SetActive( false );
	}
	
	public void Reset()
	{
		go.SetActive( false );
		iTween.Stop( go );
	}
}
