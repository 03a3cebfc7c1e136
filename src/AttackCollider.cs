/*
 * Turns trigger contacts into hit messages while the collider is active. A player-side collider
 * sends an AttackColliderInfo to objects on the monster layer, and an enemy-side collider sends
 * its boxed attack power to objects on the player layer.
 */
using UnityEngine;

public class AttackColliderInfo
{
    public float m_fAtkPower;
    public float m_fCancelMoveSpeed;
}

public class AttackCollider : MonoBehaviour 
{

	public GameObject m_objOnwer;
	public bool m_bPlayer = true;
	public bool m_bAtkActive;
	public string m_strFuncName = string.Empty;
	public float m_fAtkPower;
    public float m_fCancelMoveSpeed;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter(Collider other) 
	{
		if (!m_bAtkActive)
			return;

		object objValue = m_fAtkPower;

		if (m_bPlayer)
		{
			if (other.gameObject.layer == (int)the_nine_define.E_PHYSICS_LAYER_DEFINE.MONSTER)
			{
                AttackColliderInfo infos = new AttackColliderInfo();
                infos.m_fAtkPower = m_fAtkPower;
                infos.m_fCancelMoveSpeed = m_fCancelMoveSpeed;
				// DontRequireReceiver skips targets that have no method named m_strFuncName
				// instead of logging an error.
				other.gameObject.SendMessage(m_strFuncName, infos, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if (other.gameObject.layer == (int)the_nine_define.E_PHYSICS_LAYER_DEFINE.PLAYER)
			{
				// Receivers on this side get a boxed float, not an AttackColliderInfo.
				other.gameObject.SendMessage(m_strFuncName, objValue, SendMessageOptions.DontRequireReceiver);
			}
		}
			
	}
}
