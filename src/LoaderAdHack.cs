/*
 * Lazily instantiates the AdLoader resource under the persistent anchor on the first Show, then
 * switches that single shared object on or off.
 */
using UnityEngine;

public class LoaderAdHack : MonoBehaviour {

	private static GameObject loaderObj;

	private static void Create()
	{
		loaderObj = Instantiate(Resources.Load("AdLoader")) as GameObject;

		loaderObj.transform.parent = PersistentAnchor.Get();

		loaderObj.SetActive(false);
	}

	public static void Show()
	{
		if (loaderObj == null)
			Create();

		loaderObj.SetActive(true);
	}

	public static void Hide()
	{
		if (loaderObj != null)
			loaderObj.SetActive(false);
	}
}
