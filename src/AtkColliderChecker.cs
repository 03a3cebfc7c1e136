using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the characters currently inside this trigger box; a character entering twice is listed
/// twice.
/// </summary>
public class AtkColliderChecker : MonoBehaviour {

	public List<Character> m_listChar;

	BoxCollider		m_boxCollider;

	void Awake()
	{
		m_boxCollider = GetComponent<BoxCollider>();
	}

	void OnEnable()
	{
		// A new list on each enable drops every entry from the previous activation.
		m_listChar = new List<Character>();
		
		m_listChar.Clear();
		
		
	}
	
	void OnDestroy()
	{
		m_listChar = null;
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Only objects on the CHAR, ENEMY or CHAR_PARTY layers are recorded; the stored Character
		// may be null if the object has none.
		if(col.gameObject.layer == (int)E_GAME_LAYER.CHAR
			|| col.gameObject.layer == (int)E_GAME_LAYER.CHAR_PARTY
			|| col.gameObject.layer == (int)E_GAME_LAYER.ENEMY
			)
		{
			m_listChar.Add(col.gameObject.GetComponent<Character>());
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		RemoveData(col.gameObject.GetComponent<Character>());
	}

	public void RemoveData(Character obj)
	{
		m_listChar.Remove(obj);
	}
	
	public void ClearData()
	{
		m_listChar.Clear();
	}
	
	public void RunActive()
	{
		if(m_boxCollider != null)
		{
			m_boxCollider.enabled = true;	
		}
	}
	
}
