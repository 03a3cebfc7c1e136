using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bullets in flight in the battle scene. Bullets are added when fired and take themselves
/// out when they end (Bullet.StartDie).
/// </summary>
public class BulletManager : Singleton<BulletManager>
{
	public List<GameObject>	m_BulletList = new List<GameObject>();

	public static BulletManager GetClass()
	{
		return Instance;
	}

	public void AddBullet(GameObject objBullet)
	{
		if (objBullet == null)
			return;

		RemoveEndedBullets();

		if (m_BulletList.Contains(objBullet) == false)
			m_BulletList.Add(objBullet);
	}

	public int GetBulletCount()
	{
		RemoveEndedBullets();

		return m_BulletList.Count;
	}

	public GameObject GetBulletForUid(string strBulletUid)
	{
		if (string.IsNullOrEmpty(strBulletUid))
			return null;

		for (int i = 0; i < m_BulletList.Count; i++)
		{
			if (m_BulletList[i] == null)
				continue;

			Bullet bullet = m_BulletList[i].GetComponent<Bullet>();
			if (bullet != null && bullet.m_strBulletUid == strBulletUid)
				return m_BulletList[i];
		}

		return null;
	}

	/// <summary>
	/// Homing bullets chasing objTarget (a monster that died) lose it, and look for another.
	/// </summary>
	public void ClearBulletTarget(GameObject objTarget)
	{
		if (objTarget == null)
			return;

		for (int i = 0; i < m_BulletList.Count; i++)
		{
			if (m_BulletList[i] == null)
				continue;

			Bullet bullet = m_BulletList[i].GetComponent<Bullet>();
			if (bullet == null || bullet.m_homing == null)
				continue;

			if (bullet.m_homing.m_charTarget != null && bullet.m_homing.m_charTarget.gameObject == objTarget)
				bullet.m_homing.SetTarget(null);
		}
	}

	/// <summary>
	/// Ends every bullet in flight (a cut scene starts, the area ends).
	/// </summary>
	public void ClearAllBullets()
	{
		List<GameObject> listBullet = new List<GameObject>(m_BulletList);

		for (int i = 0; i < listBullet.Count; i++)
		{
			if (listBullet[i] == null)
				continue;

			Bullet bullet = listBullet[i].GetComponent<Bullet>();
			if (bullet != null)
				bullet.StartDie();
			else
				ResPoolManager.GetClass().RestoreRes(listBullet[i]);
		}

		m_BulletList.Clear();
	}

	void RemoveEndedBullets()
	{
		m_BulletList.RemoveAll(objBullet => objBullet == null || objBullet.activeSelf == false);
	}
}
