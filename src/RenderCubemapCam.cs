/*
 * A singleton camera, spawned from a prefab, that renders the scene into a cubemap from a given
 * position. Create spawns it once and binds the first cubemap passed; later calls return the
 * existing instance and ignore their argument.
 */
using UnityEngine;

public class RenderCubemapCam : MonoBehaviour {

	const string prefabPath = "Prefabs/RenderCubemapCam";

	public static RenderCubemapCam instance;
	Cubemap activeCubemap;

	Camera cam;
	Transform tf;

	public static RenderCubemapCam Create(Cubemap cubemap) {
		if(instance == null) {
			instance = CreationHelper.Spawn<RenderCubemapCam>(prefabPath);
			instance.activeCubemap = cubemap;
			instance.Init();
		}
		return instance;
	}

	public void Init() {
		cam = camera;
		tf = transform;
	}

	public void RenderAtPosition(Vector3 pos) {
		tf.position = pos;
		// Moves the camera to the given position first so the cubemap is captured from that point.
		cam.RenderToCubemap(activeCubemap);
	}

}
