/*
 * Pops up a white "Checkpoint!" or a red "Miss!" whenever a checkpoint is passed, then shrinks the
 * text away. The two tween tables chain by name: when the pop finishes it calls PlayHide on this
 * object, and when the hide finishes it calls Hide. Init may be called before Awake; the
 * initialized flag stops Awake from subscribing to the event a second time.
 */
using UnityEngine;
using System.Collections;
using MoPubLib;

public class CheckpointNotification : MonoBehaviour
{
	public TextMesh display;
	private Transform displayTf;
	
	private Vector3 initialScale;
	
	bool initialized = false;
	
	public void Init()
	{
		initialized = true;
		displayTf = display.transform;
		initialScale = displayTf.localScale;
		
		Checkpoint.PassedEvent += CheckpointPassed;
		
		popTween = iTween.Hash(
			"scale", initialScale,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutBack,
			"oncompletetarget", gameObject,
			"oncomplete", "PlayHide"
		);
		
		hideTween = iTween.Hash(
			"scale", 0.001f * Vector3.one,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInBack,
			"oncompletetarget", gameObject,
			"oncomplete", "Hide"
		);
	}
	
	void Awake()
	{
		if( !initialized ) Init();
	}
	
	void OnDestroy()
	{
		Checkpoint.PassedEvent -= CheckpointPassed;
	}
	
	void CheckpointPassed( int checkpointNum, bool success )
	{
		if( success ) { ShowSuccess(); } else { ShowMiss(); }
	}
	
	void ShowSuccess()
	{
		display.color = Color.white;
		display.text = "Checkpoint!";
		
		PlayPop();
	}
	
	void ShowMiss()
	{
		display.color = Color.red;
		display.text = "Miss!";
		
		PlayPop();
	}
	
	void PlayPop()
	{
		// A new checkpoint interrupts any running pop or hide, so the text always restarts from
		// its tiny scale.
		iTween.Stop( display.gameObject );
		this.CancelInvoke();
		
		// The pop tween scales up from this near-zero size to the scale recorded in Init.
		displayTf.localScale = 0.001f * Vector3.one;
		display.gameObject.SetActive( true );
		iTween.ScaleTo( display.gameObject, popTween );
	}
	
	System.Collections.Hashtable popTween;
	
	void PlayHide()
	{
		iTween.Stop( display.gameObject );
		iTween.ScaleTo( display.gameObject, hideTween );
	}
	
	System.Collections.Hashtable hideTween;
	
	void Hide()
	{
		display.gameObject.SetActive( false );
	}
}
