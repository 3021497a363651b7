using UnityEngine;

/// <summary>
/// A window opened over a pane: shown and hidden by activating its object.
/// </summary>
public class Window : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
