/*
 * Moves a traffic object around a loop of track points, offset 3 units along each point's local x
 * axis, positive when forward and negative when backward. progress runs from 0 to 1 between the
 * previous and current target at speed per second. On reaching 1 the target advances, wrapping at
 * either end, and the leftover progress carries over. Create spawns one of two prefabs at random
 * and places it; OnCrash stops it.
 */
using System;

using UnityEngine;

public class TrackMovingObject : MonoBehaviour
{
	private Transform tf;
	
	public bool forward;
	public float speed;
	public int currentPointNum;
	
	private int pointCount;
	private Transform[] points;
	
	private Vector3 targetPosition;
	private Vector3 lastTargetPosition;
	
	private Vector3 targetRotation;
	private Vector3 lastTargetRotation;
	
	private float offset = 3f;
	
	private float changeDistance;
	private float progress;
	private bool crashed;
	
	void Awake()
	{
		tf = transform;
	}
	
	public static void Create(Transform[] points, int driveFromPoint, bool driveForward)
	{
		// Random.Range with int arguments excludes the upper bound, so this is 0 or 1.
		int random = UnityEngine.Random.Range(0,2);
		string prefabName = random == 0 ? "Prefabs/Traffic/MovingObject1" : "Prefabs/Traffic/MovingObject2";
		
		TrackMovingObject mo = CreationHelper.Spawn<TrackMovingObject>( prefabName, Vector3.one * 100f );
		mo.Init( points );
		mo.DriveFromPoint( driveFromPoint, driveForward );
	}
	
	public void Init(Transform[] points)
	{
		this.points = points;
		this.pointCount = points.Length;
	}
	
	public void DriveFromPoint( int pointNum, bool isForward )
	{
		// Out-of-range starts clamp, e.g. -3 becomes 0.
		currentPointNum = Mathf.Clamp( pointNum, 0, pointCount - 1 );
		forward = isForward;
		
		Transform p = points[currentPointNum];
		// Both endpoints are the start point, and RefreshTarget keeps the same point as the
		// target, so the object stays still until progress first reaches 1.
		tf.position = lastTargetPosition = targetPosition = p.TransformPoint( forward ? offset : -offset ,0f,0f );
		tf.rotation = p.rotation;
		lastTargetRotation = targetRotation = tf.eulerAngles;
		
		RefreshTarget();
	}
	
	void Update()
	{
		if( !crashed )
		{
			if( progress >= 1f )
			{
				IncrementTargetPoint();
				RefreshTarget();
				// Subtracting 1 keeps the overshoot, so movement stays smooth across point
				// changes.
				progress -= 1;
			}
			
			tf.position = Vector3.Lerp( lastTargetPosition, targetPosition, progress );
			// Rotation is interpolated angle by angle with wrap-around, so turning from 350° to
			// 10° takes the short 20° way.
			tf.eulerAngles = RotLerp( lastTargetRotation, targetRotation, progress );
			progress += speed * Time.deltaTime;
		}
	}
	
	void IncrementTargetPoint()
	{
		if( forward )
		{
			currentPointNum += 1;
			if( currentPointNum >= pointCount )
			{
				// Start from start.
				currentPointNum = 0;
			}
		}
		else
		{
			currentPointNum -= 1;
			// Backward travel wraps from point 0 to the last point, keeping the loop closed.
			if( currentPointNum < 0 )
			{
				// Start from end
				currentPointNum = pointCount-1;
			}
		}
	}
	
	void RefreshTarget()
	{
		Transform p = points[currentPointNum];
		
		lastTargetPosition = targetPosition;
		lastTargetRotation = targetRotation;
		
		targetPosition = p.TransformPoint( forward ? offset : -offset,0f,0f );
		targetRotation = p.eulerAngles;
	}
	
	public Vector3 RotLerp( Vector3 oldRot, Vector3 newRot, float t )
	{
        float xRot = Mathf.LerpAngle( oldRot.x, newRot.x, t );
        float yRot = Mathf.LerpAngle( oldRot.y, newRot.y, t );
        float zRot = Mathf.LerpAngle( oldRot.z, newRot.z, t );
        Vector3 rot = new Vector3(xRot, yRot, zRot);

        // Forward objects are turned 180° around y from the points' orientation.
        if( forward ) {
            rot.y += 180f;
        }
        return rot;
	}
	
	public void OnCrash()
	{
		// Stop Moving.
		crashed = true;
		// Disabling stops Update; crashed also keeps the object still if it is enabled again.
		enabled = false;
	}
}
