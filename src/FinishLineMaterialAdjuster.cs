/*
 * Sets the renderer's texture tiling to the object's local X and Y scale minus 0.05, so a scale of
 * 4 gives 3.95 repeats.
 */
using UnityEngine;

public class FinishLineMaterialAdjuster : MonoBehaviour {

	void Start () {
		if(renderer) {
			Vector3 scale = transform.localScale;
			renderer.material.mainTextureScale = new Vector2(scale.x - .05f, scale.y - .05f);
		}
	}
}
