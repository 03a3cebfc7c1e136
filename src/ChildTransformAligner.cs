/*
 * Places the active direct children evenly along one local axis, interval apart; it can be run
 * from the "Execute" context menu. Only the chosen axis coordinate changes. X and Z increase with
 * each child, while Y decreases, so the first child is at the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildTransformAligner : MonoBehaviour 
{
	[ContextMenu("Execute")]
	public void Reposition()
	{
		Transform tIter = transform;

		List<Transform> childs = new List<Transform>();

		for( int i = 0; i < tIter.childCount; i++ )
		{
			Transform tChild = tIter.GetChild( i );

			if( tChild == null ) continue;

			if ( tChild.gameObject.activeSelf == true )
			{
				childs.Add( tChild );
			}
		}

		// With no active children, nothing moves.
		if( childs.Count <= 0 ) return;

		float startPos = 0.0f;

		float totalInterval = childs.Count * interval;

		float halfInterval = interval * 0.5f;

		// Centering puts the middle of the row at 0. For 3 children with an interval of 10: the
		// total is 30 and the half is 5, so X starts at -(15-5) = -10 and gives -10, 0, 10. Y
		// starts at 10 and gives 10, 0, -10. Without centering, the row starts at 0.
		if( this.bAlignCenter == true )
		{
			if( this.alignAxis == eAlign_Axis.X )
			{
				startPos = -( ( totalInterval / 2.0f ) - halfInterval );
			}
			else if( this.alignAxis == eAlign_Axis.Y )
			{
				startPos = ( ( totalInterval / 2.0f ) - halfInterval );
			}
			else if( this.alignAxis == eAlign_Axis.Z )
			{
				startPos = -( ( totalInterval / 2.0f ) - halfInterval );
			}
		}

		Vector3 tLocalPos = Vector3.zero;

		for( int i = 0; i < childs.Count; i++ )
		{
			tLocalPos = childs[ i ].localPosition;

			if( this.alignAxis == eAlign_Axis.X )
			{
				tLocalPos.x = startPos + ( i * interval );
			}
			else if( this.alignAxis == eAlign_Axis.Y )
			{
				tLocalPos.y = startPos - ( i * interval );
			}
			else if( this.alignAxis == eAlign_Axis.Z )
			{
				tLocalPos.z = startPos + ( i * interval );
			}

			childs[ i ].localPosition = tLocalPos;
		}
	}

	public enum eAlign_Axis
	{
		X,
		Y,
		Z
	}

	public eAlign_Axis alignAxis;

	public bool bAlignCenter;

	public float interval;
}
