/*
 * Builds the track's driving loop from numbered path pieces chosen by a variant. Setup joins the
 * chosen pieces' points in order, reversing some, aims each joint's last point at the next piece
 * and the final point back at the first, and hides the unused pieces. A variant can also choose
 * which extra colliders are active and reverse the arrows under some of them. GetPoints returns
 * the result, which is null until Setup runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TrackPaths : MonoBehaviour
{
	public TrackPath[] paths;
	
	public GameObject[] extraColliders;
	
	public TrackPathVariant[] pathVariants;
	
	private Transform[] points;
	private Transform[] inactivePoints;
	
	public int currentVariant;
	
	[Serializable]
	public class TrackPathVariantPart
	{
		/// <summary>
		/// One-based: Setup subtracts 1, so index 1 means paths[0].
		/// </summary>
		public int index;
		public bool reverse;
	}
	
	[Serializable]
	public class TrackPathVariant
	{
		public TrackPathVariantPart[] pathParts;
		public int[] collidersIndices;
		public int[] reverseArrowIndices;
	}
	
	public void Setup( int variantIndex )
	{
		// Out-of-range variants clamp, e.g. 7 with 3 variants uses variant 2.
		int index = Mathf.Clamp( variantIndex, 0, pathVariants.Length-1 );
		currentVariant = index;
		Setup( pathVariants[index] );
	}
	
	public void Setup( TrackPathVariant variant )
	{
		// Special case: 1-part track!
		if( paths.Length == 1 )
		{
			// A single piece is used as it is, with no reversing, joining or collider changes.
			points = paths[0].GetPoints();
			inactivePoints = new Transform[0];
			return;
		}
		
		TrackPathVariantPart[] parts = variant.pathParts;
		List<int> activePathsIndices = Helper.GetOrderedIntList( 0, paths.Length );
		List<Transform> newPoints = new List<Transform>();
		
		for( int i = 0; i < parts.Length; i++ )
		{
			int activeIndex = parts[i].index-1;
			Transform[] activePoints = paths[activeIndex].GetPoints();
			
			// Reverse active points if necessary
			if( parts[i].reverse )
			{
				// Array.Reverse works in place on the array the piece returns, so the piece's own
				// stored order is flipped too.
				Array.Reverse( activePoints );
			}
			
			// Look at beginning
			if( newPoints.Count > 0 && activePoints.Length > 0 )
			{
				// Turns the previous piece's last point to face this piece's first point, so each
				// point faces along the route.
				newPoints[newPoints.Count-1].LookAt( activePoints[0] );
			}
			
			// Merge points
			newPoints.AddRange( activePoints );
			
			// Toggle paths
			paths[activeIndex].Toggle( true );
			
			
			// Remove path number
			activePathsIndices.Remove( activeIndex );
		}
		
		
		// Inactive Pieces Now!
		List<Transform> newInactivePoints = new List<Transform>();
		
		for( int i = 0; i < activePathsIndices.Count; i++ )
		{
			TrackPath path = paths[activePathsIndices[i]];
			path.Toggle( false );
			// Points of unused pieces go to inactivePoints.
			newInactivePoints.AddRange( path.GetPoints() );
		}
		
		
		// Close the Loop
		if( newPoints.Count > 2 )
		{
			// Closes the loop by aiming the last point at the first; this needs more than two
			// points.
			newPoints[newPoints.Count-1].LookAt( newPoints[0] );
		}
		
		// Set Array from List
		points = newPoints.ToArray();
		inactivePoints = newInactivePoints.ToArray();
		
		
		// Setup Extra Colliders!
		int[] colliders = variant.collidersIndices;
		// An empty list leaves every extra collider as it was; otherwise the listed ones are
		// enabled and all others disabled.
		if( colliders.Length > 0 )
		{
			List<int> disabledIndices = Helper.GetOrderedIntList( 0, extraColliders.Length );
			
			for( int i = 0; i < colliders.Length; i++ )
			{
				int colliderIndex = colliders[i];
				extraColliders[colliderIndex].SetActive( true );
				disabledIndices.Remove( colliderIndex );
			}
			
			for( int i = 0; i < disabledIndices.Count; i++ )
			{
				extraColliders[disabledIndices[i]].SetActive( false );
			}
		}
		
		// Reverse Arrows!
		int[] reverseArrows = variant.reverseArrowIndices;
		if( reverseArrows.Length > 0 )
		{
			for( int i = 0; i < reverseArrows.Length; i++ )
			{
				// Each listed collider must have a TrackArrow among its children.
				extraColliders[reverseArrows[i]].GetComponentInChildren<TrackArrow>().Reverse();
			}
		}
	}
	
	public void Disable()
	{
		foreach( var path in paths )
		{
			path.Toggle( false );
		}
	}
	
	public Transform[] GetPoints()
	{
		return points;
	}
}
