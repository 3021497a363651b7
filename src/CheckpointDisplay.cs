using UnityEngine;

// Info About Checkpoints which gathers Updates via Events.
public class CheckpointDisplay : MonoBehaviour
{
	public TextMesh display;

	private int checkpointCount;

	public void Init( int checkpointCount )
	{
		this.checkpointCount = checkpointCount;

		Set( 0 );

		// Event
		CheckpointSet.CheckpointsChangedEvent += Set;
	}

	void OnDestroy()
	{
		// If it still exists but the CheckpointSet Instance disabled itself.
		CheckpointSet.CheckpointsChangedEvent -= Set;
	}

	public void Set( int checkpoints )
	{
		// Shown as "passed/total", for example "2/5".
		display.text = checkpoints + "/" + checkpointCount;
	}

	public void Toggle(bool enable)
	{
		gameObject.SetActive( enable );
	}
}
