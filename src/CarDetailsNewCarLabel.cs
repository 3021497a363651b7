/*
 * Plays a wipe reveal on a label: a shader cutoff and a flare sprite move together from minX to
 * maxX over the given time. Init must run once before the other methods, since it caches the
 * material that they write to. Play starts the per-frame Update, and Update disables itself when
 * the time runs out.
 */
using UnityEngine;

public class CarDetailsNewCarLabel : MonoBehaviour {

	public Transform flare;
	
	public TextMesh label;

	public float minX;
	
	public float maxX;

	private Material mat;

	public float time;

	private float currentTime;

	private bool initialized = false;

	private Vector3 initialScale;

	/// <summary>
	/// The guard makes repeated calls harmless. Disabling the component keeps Update from running
	/// until Play.
	/// </summary>
	public void Init(){
		if(!initialized){
			mat = label.renderer.material;
			Reset();
			enabled = false;
			initialized = true;
			initialScale = flare.localScale;
		}
	}

	public void PlayDelayed(float delayTime){
		this.Invoke(Play, delayTime);
	}

	public void Play(){
		flare.SetPositionX(minX);
		flare.gameObject.SetActive(true);
		mat.SetFloat("_CutoffX", minX);
		enabled = true;
	}

	/// <summary>
	/// When the time is exceeded, the time is clamped so this last frame draws the end state at
	/// ratio 1, then the component stops.
	/// </summary>
	void Update(){
		if(currentTime > time){
			currentTime = time;
			enabled = false;
			flare.gameObject.SetActive(false);
		}

		float ratio = currentTime / time;

		// In the first tenth of the time the flare grows from zero, for example half size at ratio
		// 0.05. In the middle it flickers between 0.8 and 1.2 of its size, and in the last tenth
		// it shrinks back to zero.
		if(ratio < 0.1){
			flare.localScale = initialScale * ratio * 10;
		}else if(ratio < 0.9f){
			flare.localScale = initialScale * Random.Range(0.8f, 1.2f);
		}else{
			flare.localScale = initialScale * (1-ratio) * 10;
		}

		float pos = minX + ratio * (maxX - minX);

		mat.SetFloat("_CutoffX", pos);
		flare.SetPositionX(pos);
		currentTime += Time.deltaTime;
	}

	public void Reset(){
		currentTime = 0;
		flare.gameObject.SetActive(false);
		mat.SetFloat("_CutoffX", minX);
	}

	/// <summary>
	/// CancelInvoke drops any Play still pending from PlayDelayed, so hiding the label stops a
	/// delayed start.
	/// </summary>
	public void Toggle(bool enable){
		gameObject.SetActive(enable);
		CancelInvoke();
		if(enable){
			Reset();
		}
	}

	public bool IsActive(){
		return gameObject.activeSelf;
	}
}
