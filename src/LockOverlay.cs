/*
 * Base for lock overlays: Hide deactivates the object, and Remove destroys it.
 */
using UnityEngine;

public class LockOverlay : MonoBehaviour
{
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	public void Remove()
	{
		Object.Destroy(gameObject);
	}
}
