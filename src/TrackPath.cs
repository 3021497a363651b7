/*
 * Holds one track piece's points and its visible object, which Toggle shows or hides if one is
 * set.
 */
using UnityEngine;


public class TrackPath : MonoBehaviour {

	public GameObject path;
	public Transform[] points;

	public Transform[] GetPoints()
	{
		return points;
	}

	public void Toggle(bool enable)
	{
		if( path )
		{
			path.SetActive( enable );
		}
	}
}
