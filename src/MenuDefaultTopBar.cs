/*
 * Top bar whose back and options handlers forward to the shared MenuControl instance.
 */
using UnityEngine;

public class MenuDefaultTopBar : MonoBehaviour
{
	public TextMesh label;
	private void BackAction()
	{
		MenuControl.instance.GoBack();
	}
	private void OptionsAction()
	{
		MenuControl.instance.ShowOptions();
	}
}
