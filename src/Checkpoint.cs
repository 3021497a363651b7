/*
 * A checkpoint ring gate. It hides itself at Start unless it was activated beforehand, and it pops
 * its rings in or out with scale and fade tweens when toggled. Each frame it spins its rings and
 * turns them to the camera's yaw. It raises a static event the first time a car passes it.
 * CheckpointTrigger children call Passed, and CheckpointSet assigns num and listens to
 * PassedEvent. Toggle only records the wanted state in activated, and the delayed FadeFinished
 * applies whatever that state is when it runs.
 */
using UnityEngine;
using System;
using MoPubLib;

public class Checkpoint : MonoBehaviour {

	public Transform ringParent;
	public Renderer[] rings;
	Transform[] ringTransforms;
	Transform camTransform;
	public int num;
	/// <summary>
	/// Static, so every Checkpoint shares one subscriber list; the arguments are num and whether
	/// the pass was Perfect.
	/// </summary>
	public static event Action<int, bool> PassedEvent;

	bool passed;

	float rotationAngle;
	public float yRotationAngle;

	Vector3 initialScale;

	bool activated;

	void Start() {
		ringTransforms = new Transform[rings.Length];
		for(int i = 0;i<rings.Length; i++) {
			ringTransforms[i] = rings[i].transform;
		}

		// If Toggle(true) ran before Start, activated is already true and the checkpoint stays
		// visible; otherwise it renders nothing and deactivates itself.
		if(!activated) {
			enabled = false;
			for(int i = 0;i<rings.Length; i++) {
				rings[i].enabled = false;
			}
			gameObject.SetActive(false);
		}

		camTransform = FollowCamera.instance.camTransform;

		// This captured scale is the base for Toggle's 1.3x pop-in and pop-out.
		initialScale = ringParent.localScale;
	}

	public void Passed(CheckpointPassType passType) {
		// The passed latch makes repeated trigger entries report only the first pass, and that
		// first pass type alone decides success.
		if(!passed) {
			bool success = passType == CheckpointPassType.Perfect;
			if(PassedEvent != null) {
				PassedEvent(num, success);
			}
			passed = true;
		}
	}

	public void Toggle(bool enable) {
		activated = enable;
		if(ringParent) {
			if(enable) {
				if(!gameObject.activeSelf) {
					gameObject.SetActive(true);
					enabled = true;

					for(int i = 0;i<rings.Length; i++) {
						rings[i].enabled = true;
						// Rings start fully transparent so FadeTo can bring them up to alpha 1.
						rings[i].material.SetAlpha(0f);
					}

					// The ring appears at 1.3x size and shrinks to initialScale over 0.5 s while
					// fading in over 1 s, so FadeFinished at 1.5 s runs after both tweens.
					ringParent.localScale = initialScale * 1.3f;
					iTween.ScaleTo(ringParent.gameObject, initialScale, 0.5f);
					iTween.FadeTo(ringParent.gameObject, 1f, 1f);
					this.Reinvoke(FadeFinished, 1.5f);
				}
			}
			else {
				if(gameObject.activeSelf) {
					iTween.ScaleTo(ringParent.gameObject, initialScale * 1.3f, 0.5f);
					iTween.FadeTo(ringParent.gameObject, 0f, 0.5f);
					// Hiding grows the ring back to 1.3x and fades it out over 0.5 s, then
					// FadeFinished deactivates the object because activated is now false.
					this.Reinvoke(FadeFinished, 0.5f);
				}
			}
		}
	}

	void FadeFinished() {
		enabled = activated;
		for(int i = 0;i<ringTransforms.Length; i++) {
			rings[i].enabled = activated;
		}
		gameObject.SetActive(activated);
	}

	void Update() {

		yRotationAngle = camTransform.eulerAngles.y;
		// Spin rate is 40 degrees per second times (num + 1), e.g. checkpoint 0 turns at 40°/s and
		// checkpoint 2 at 120°/s.
		rotationAngle += Time.deltaTime * 40f * (num + 1);

		ringParent.eulerAngles = new Vector3(0f, yRotationAngle, 0f);
		for(int i = 0;i<ringTransforms.Length; i++) {
			// The first ring turns one way and every other ring the opposite way.
			ringTransforms[i].localEulerAngles = new Vector3(0f, 0f, rotationAngle * (i == 0 ? 1 : -1));
		}

		
	}

	/// <summary>
	/// At edit time this replaces any child named "Ring" with a fresh prefab instance and caches
	/// its renderers, including inactive ones. It then points every CheckpointTrigger child at this
	/// checkpoint; triggers whose name contains "Fail" get the Fail type, and the rest keep theirs.
	/// </summary>
	public void EditorSetup() {
		Transform ringTransform = transform.FindChild("Ring");
		if(ringTransform) {
			DestroyImmediate(ringTransform.gameObject);
		}
		
		GameObject ring = CreationHelper.SpawnLocal("Prefabs/Ring", transform);
		ring.name = "Ring";
		ringParent = ring.transform;
		rings = ring.GetComponentsInChildren<Renderer>(true);
		
		CheckpointTrigger[] childCols = GetComponentsInChildren<CheckpointTrigger>();
		foreach(CheckpointTrigger col in childCols) {
			col.checkpoint = this;
			if(col.name.Contains("Fail")) {
				col.passType = CheckpointPassType.Fail;
			}
		}

	}
}
