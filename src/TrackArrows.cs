/*
 * Scrolls the arrow textures and points them along the race direction. Awake sets the horizontal
 * texture scale to 1 or -1, gives the optional reverse material the opposite sign, and schedules
 * Tick, which alternates both materials' offsets between 0 and 0.5.
 */
using UnityEngine;

public class TrackArrows : MonoBehaviour 
{
	public Material	arrowMaterial;
	public Material reverseArrowMaterial;
	public bool		reverse;
	
	bool even = true;
	
	public void Awake()
	{
		Vector2 textureScale = arrowMaterial.mainTextureScale;
		// The texture is flipped when exactly one of the two reverse flags is set.
		if (RaceData.current.map.isReverse ^ reverse)
		{
			textureScale.x = -1;
		}
		else
		{
			textureScale.x = 1;
		}
		
		arrowMaterial.mainTextureScale = textureScale;
		
		if (reverseArrowMaterial != null)
		{
			textureScale.x *= -1;
			reverseArrowMaterial.mainTextureScale = textureScale;
		}
		
		this.InvokeRepeating(Tick, 1f, .5f);
	}
	
	void Tick()
	{
		arrowMaterial.mainTextureOffset = new Vector2(even ? .5f : 0, 0);
		if (reverseArrowMaterial)
		{
			reverseArrowMaterial.mainTextureOffset = new Vector2(even ? .5f : 0, 0);
		}
		even = !even;
	}
}
