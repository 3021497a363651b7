/*
 * A trigger volume that reports its pass type to its Checkpoint whenever a collider carrying a
 * CarCollider component enters.
 */
using UnityEngine;

public class CheckpointTrigger : MonoBehaviour {

	public Checkpoint checkpoint;
	
	public CheckpointPassType passType;
	
	void OnTriggerEnter(Collider col) {
		
		CarCollider carCollider = col.GetComponent<CarCollider>();
		if(carCollider) {
			checkpoint.Passed(passType);
		}
	}
	
}
