using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide singleton: gold dropped where a monster died flies to the player's character and
/// vanishes on reaching it. GetClass is null before Awake and after OnDestroy.
/// </summary>
public class GoldObjectManager : MonoBehaviour
{
	static GoldObjectManager s_instance = null;

	// 골드 오브젝트 원본
	public GameObject m_objGoldPrefab;

	// Seconds a coin waits on the ground before flying, and its flying speed.
	public float m_fWaitTime = 0.5f;
	public float m_fFlySpeed = 12.0f;

	class GoldInfo
	{
		public GameObject m_obj;
		public float m_fTime;
	}

	readonly List<GoldInfo> m_listGold = new List<GoldInfo>();

	public static GoldObjectManager GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	/// <summary>
	/// A coin at the given place.
	/// </summary>
	public void AddDropPos(Vector3 pos)
	{
		GameObject obj = (m_objGoldPrefab != null) ? Instantiate(m_objGoldPrefab) : new GameObject("Gold");
		obj.transform.position = pos;
		obj.SetActive(true);

		GoldInfo info = new GoldInfo();
		info.m_obj = obj;
		info.m_fTime = 0.0f;
		m_listGold.Add(info);
	}

	void Update()
	{
		Character target = (CharacterManager.GetClass() != null) ? CharacterManager.GetClass().m_NowSelectChar : null;

		for (int i = m_listGold.Count - 1; i >= 0; --i)
		{
			GoldInfo info = m_listGold[i];
			if (info.m_obj == null)
			{
				m_listGold.RemoveAt(i);
				continue;
			}

			info.m_fTime += Time.deltaTime;
			if (info.m_fTime < m_fWaitTime || target == null)
			{
				continue;
			}

			Vector3 dest = target.transform.position;
			Vector3 pos = Vector3.MoveTowards(info.m_obj.transform.position, dest, m_fFlySpeed * Time.deltaTime);
			info.m_obj.transform.position = pos;

			if (Vector3.Distance(pos, dest) <= 0.2f)
			{
				Destroy(info.m_obj);
				m_listGold.RemoveAt(i);
			}
		}
	}
}
