/*
 * When a renderer exists, sets its main texture tiling to local scale times factor, e.g. scale
 * (4,2) with factor (0.5,1) gives (2,2).
 */
using UnityEngine;

public class MaterialAdjuster : MonoBehaviour
{
	public Vector2 factor = new Vector2(1f, 1f);
	private void Start()
	{
		if (renderer)
		{
			Vector3 localScale = transform.localScale;
			renderer.material.mainTextureScale = new Vector2(localScale.x * factor.x, localScale.y * factor.y);
		}
	}
}
