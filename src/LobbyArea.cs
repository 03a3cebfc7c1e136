/*
 * A trigger volume that forwards each collider entering or leaving it to target as OnEnterArea or
 * OnExitArea messages, passing that collider's GameObject.
 */
using UnityEngine;

public class LobbyArea : MonoBehaviour
{
	public enum E_AREA_TYPE
	{
		NONE,
		NPC_AREA
	}

	public E_AREA_TYPE areaType;

	public GameObject target;

	private void OnTriggerEnter( Collider other )
	{
		if ( target != null )
		{
			target.SendMessage( "OnEnterArea" , other.gameObject , SendMessageOptions.DontRequireReceiver );
		}
	}

	private void OnTriggerExit( Collider other )
	{
		if ( target != null )
		{
			target.SendMessage( "OnExitArea" , other.gameObject , SendMessageOptions.DontRequireReceiver );
		}
	}
}
