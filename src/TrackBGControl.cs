/*
 * Drives a background camera that mirrors the player camera inside a scaled copy of the track. Two
 * world markers on the track and two local markers in the background define matching boxes. Each
 * frame, the player camera's position is mapped into the background's local space by a per-axis
 * ratio, and its rotation and field of view are copied. Init is retried from LateUpdate until all
 * required references are present.
 */
using UnityEngine;

public class TrackBGControl : MonoBehaviour
{
    public static TrackBGControl instance;

    public Transform trackExtent1;
    public Transform trackExtent2;
    private Vector3 trackExtent1Pos;
    private Vector3 trackExtent2Pos;

    public Transform extent1;
    public Transform extent2;
    private Vector3 extent1Pos;
    private Vector3 extent2Pos;

    private Vector3 trackSize;
    private Vector3 size;
    private Vector3 totalSize;

    public Camera playerCamera;
    private Transform playerCameraTransform;
	
    public Camera bgCamera;
    private Transform bgCameraTransform;
	
    public Transform skysphere;

    bool initialized;

    void Awake()
    {
        Init();
    }


    void Init()
    {
        instance = this;

        // Not Fully yet.
        if ( !trackExtent1 || !trackExtent2 || !extent1 || !extent2 || !playerCamera || !bgCamera ) return;


        trackExtent1Pos = trackExtent1.position;
        trackExtent2Pos = trackExtent2.position;
        // Vector from the first track marker to the second; its ratio to the background extent
        // sets the per-axis scale.
        Vector3 size = trackExtent2Pos - trackExtent1Pos;

        extent1Pos = extent1.localPosition;
        extent2Pos = extent2.localPosition;
        Vector3 extentSize = extent2Pos - extent1Pos;

        playerCameraTransform = playerCamera.transform;
        bgCameraTransform = bgCamera.transform;


        // Set Screen Size. Solve NaN 
        size = ProcessSize( size );
        // Zero axes become 1, so the division below never divides by zero.
        extentSize = ProcessSize( extentSize );


        // Example: a track extent of 200 on x and a background extent of 20 give a ratio of 0.1,
        // so moving the player 50 units moves the background camera 5.
        totalSize = new Vector3( extentSize.x / size.x, extentSize.y / size.y, extentSize.z / size.z );

        initialized = true;
    }

    /// <summary>
    /// Lets another camera, such as a cinematic one, drive the background in place of the player
    /// camera.
    /// </summary>
    public void SetPlayerCamera( Camera cam ) {
        playerCamera = cam;
        playerCameraTransform = playerCamera.transform;
    }
	
    // Position Based Transformations!
    void LateUpdate()
    {
        if( !initialized )
        {
            Init();
            return;
        }


        // Uses local position, so the background's parent transform decides where the scaled copy
        // sits.
        bgCameraTransform.localPosition = ProcessPosition( playerCameraTransform.position );
        bgCameraTransform.rotation = playerCameraTransform.rotation;

        bgCamera.fieldOfView = playerCamera.fieldOfView;
		
		if( skysphere ) {
			skysphere.localPosition = bgCameraTransform.localPosition;
		}
    }
    
    Vector3 ProcessSize( Vector3 size )
    {
        Vector3 newSize = size;
        // Approximately also catches tiny float differences, for example two markers at the same
        // height, giving y near 0, which becomes 1.
        if( Mathf.Approximately( newSize.x, 0 ) ) newSize.x = 1;
        if( Mathf.Approximately( newSize.y, 0 ) ) newSize.y = 1;
        if( Mathf.Approximately( newSize.z, 0 ) ) newSize.z = 1;
        return newSize;
    }
    
    Vector3 ProcessPosition( Vector3 position )
    {
        // Offset from the first track marker, scaled per axis, then re-anchored at the first
        // background marker.
        Vector3 diff = position - trackExtent1Pos;
        Vector3 scaled = new Vector3( diff.x * totalSize.x, diff.y * totalSize.y, diff.z * totalSize.z );
        return scaled + extent1Pos;
    }
}
