/*
 * Replaces the scene's render-settings skybox with the assigned material when the object starts.
 */
using UnityEngine;

public class SkyboxSetter : MonoBehaviour {
	
	public Material skybox;

	void Start () {
		RenderSettings.skybox = skybox;
	}

}
