/*
 * Reverse flips the arrow's direction flag and swaps its shared material between the set's forward
 * and reverse arrow materials; it does nothing without a renderer.
 */
using UnityEngine;

public class TrackArrow : MonoBehaviour {
	
	public TrackArrows arrows;
	
	public bool isReversed;
	
	public void Reverse() {
		if(renderer) {
			isReversed = !isReversed;
			renderer.sharedMaterial = isReversed ? arrows.reverseArrowMaterial : arrows.arrowMaterial;
		}
	}
	
}
