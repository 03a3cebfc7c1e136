/*
 * Scene singleton that holds battle test choices set in the inspector: a character job type plus a
 * weapon item uid and an armour item uid, all read through GetClass.
 */
using UnityEngine;

public class BattleTestManager : MonoBehaviour {
	private static BattleTestManager			s_instance		= null;//!< 인스턴스(Singleton).

	public the_nine_define.E_CHAR_JOB_TYPE		m_selectCharJobType;
	public int									m_nEquipItemUidForWeapon;
	public int									m_nEquipItemUidForArmour;

	public static BattleTestManager GetClass() {
		return s_instance;
	}
	//-------------------------------------
	// Event
	//-------------------------------------
	void Awake() {
		// The latest instance to wake replaces any earlier one. GetClass returns null until some
		// instance has run Awake.
		s_instance				= this;	
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//-------------------------------------

}
