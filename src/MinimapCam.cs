/*
 * Camera that hovers at a fixed height above its target; Create spawns it from a prefab, and the
 * most recently awakened camera is available through instance.
 */
using UnityEngine;

public class MinimapCam : MonoBehaviour
{
    private const string prefabPath = "Prefabs/MinimapCam";
	
	public static MinimapCam instance;
	
	private Transform tf;
	
	public Transform target;
	public float height = 100f;
	
	void Awake()
	{
		instance = this;
		tf = transform;
	}
	
	public static void Create()
	{
		CreationHelper.Spawn<MinimapCam>( prefabPath, default(Vector3) );
	}
	
	void Update()
	{
		// target must be set, through SetTarget or the inspector, before the first Update.
		Vector3 pos = target.position;
		pos.y += height;
		tf.position = pos;
	}
	
	public void SetTarget( Transform target )
	{
		this.target = target;
	}
}
