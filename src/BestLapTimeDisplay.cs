/*
 * Prefixes the lap time with "best " and pops the text in from double its scale.
 */
using UnityEngine;
using MoPubLib;

public class BestLapTimeDisplay : MonoBehaviour
{
	public TextMesh display;
	
	public void Set( string timeString )
	{
		display.text = "best " + timeString;
		
		iTween.ScaleFrom( gameObject, transform.localScale * 2, 0.5f );
	}
}
