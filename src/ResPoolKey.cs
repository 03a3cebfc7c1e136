using UnityEngine;

/// <summary>
/// Put by ResPoolManager on every object it rents out: the key of the pool the object came from,
/// so the object can be returned there or another copy rented by the same key.
/// </summary>
public class ResPoolKey : MonoBehaviour
{
	public string	m_strResPoolKey = string.Empty;
}
