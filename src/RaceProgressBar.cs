/*
 * Places one indicator per racer along a horizontal bar between xMin and xMax, based on race
 * progress from TrackController. Update places each indicator by its absolute progress, clamped to
 * the range 0 to 1. EliminationUpdate instead stretches the spread between the slowest and fastest
 * active racers across the whole bar and eases each indicator toward its spot. RemoveRacer drops a
 * racer from that set.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceProgressBar : MonoBehaviour
{
    public float xMin;
    public float xMax;
	private float length;
	
	public Transform[] racerIndicators;
	
	private TrackController trackController;
	private int racerCount;
	
	
	private List<int> activeRacers;
	private float[] activeRacerProgresses;
	
	private int frame;
    
    void Start()
    {
        trackController = TrackController.instance;
        racerCount = trackController.racerCount;
		// activeRacers starts with every racer id; activeRacerProgresses is indexed by id, not by
		// position in the list.
		activeRacers = Helper.GetOrderedIntList(0, racerCount);
		activeRacerProgresses = new float[ racerCount ];
		
		// Remove Disabled Transforms
		for( int i = racerCount; i < racerIndicators.Length; i++ )
		{
			racerIndicators[i].gameObject.SetActive( false );
		}
		
		length = xMax - xMin;
    }
    
    // Display Progress of all active Racers.
    void Update()
    {
    	for( int id = 0; id < racerCount; id++ )
    	{
            // Example: xMin -1, xMax 1 and progress 0.25 give x = -1 + 2 × 0.25 = -0.5.
            racerIndicators[id].SetLocalPositionX( xMin + length * Mathf.Clamp01( trackController.GetRacerProgress(id) ) );
    	}
    }
    
    void EliminationUpdate()
    {
		// Calc Min & Max
		float min = float.MaxValue;
		float max = float.MinValue;
		int id;
		
		for( int i = 0; i < activeRacers.Count; i++ )
		{
			id = activeRacers[i];
			// Progress is clamped before the min and max are taken, so the spread always lies
			// within 0 to 1.
			float progress = Mathf.Clamp01( trackController.GetRacerProgress(id) );
			activeRacerProgresses[id] = progress;
			
			if( min > progress ) {
				min = progress;
			}
			else if( max < progress ) {
				max = progress;
			}
		}
        
		
        // Display Progress
        for( int i = 0; i < activeRacers.Count; i++ )
        {
			id = activeRacers[i];
        	// Inverse Lerp, clamped
        	float progress = Helper.ProgressWithinBounds( activeRacerProgresses[id], min, max );
			
			// Fix NaN etc
			if( float.IsNaN(progress) ) {
				progress = 0f;
			}
			if( float.IsInfinity(progress) ) {
				progress = 1f;
			}
			
			float currX = racerIndicators[id].transform.localPosition.x;
			// A factor of 0.1 per frame moves the indicator a tenth of the remaining distance,
			// which smooths jumps when the leader or the last racer changes.
			float newX = Mathf.Lerp(
				currX,
				xMin + length * progress,
				0.1f
			);
            racerIndicators[id].SetLocalPositionX( newX );
        }
    }
	
	public void RemoveRacer( int id )
	{
		// Only EliminationUpdate reads activeRacers; Update still positions the hidden indicator.
		racerIndicators[id].gameObject.SetActive( false );
		activeRacers.Remove( id );
	}
}
