using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of instantiated resources (characters, equipment, monsters, effects, bullets), one pool per
/// key: a resource path ("path" + "file" as the tables give them), or an original object. Renting
/// gives a free copy, or a new one made from the original; RestoreRes takes a copy back, inactive,
/// under this manager. Every rented copy carries a ResPoolKey naming its pool.
/// </summary>
public class ResPoolManager : Singleton<ResPoolManager>
{
	class ResPool
	{
		public Object				m_objOrigin = null;
		public List<GameObject>		m_listFree = new List<GameObject>();
	}

	Dictionary<string, ResPool> m_dicResPool = new Dictionary<string, ResPool>();

	public static ResPoolManager GetClass()
	{
		return Instance;
	}

	/// <summary>
	/// Resources are loaded ahead of the scene that uses them, so the pool outlives scene changes.
	/// </summary>
	protected override void OnStart()
	{
		SetDontDestroyOnLoad();
	}

	/// <summary>
	/// Registers the pool of strResKey and fills it up to nCount free copies. Without objOrigin the
	/// original is loaded from the key as a resource path.
	/// </summary>
	public void AddRes(string strResKey, Object objOrigin, int nCount = 1)
	{
		if (string.IsNullOrEmpty(strResKey))
			return;

		ResPool pool = GetPool(strResKey, objOrigin);
		if (pool.m_objOrigin == null)
			return;

		pool.m_listFree.RemoveAll(obj => obj == null);

		while (pool.m_listFree.Count < nCount)
		{
			GameObject obj = MakeCopy(strResKey, pool);
			if (obj == null)
				break;

			PutFree(obj, pool);
		}
	}

	/// <summary>
	/// Registers the model of monster nMobTid (its resource row) with one free copy.
	/// </summary>
	public void AddResForMob(int nMobTid)
	{
		DTMonsterInfo mobInfo = GameDataManager.GetClass().GetDTMonsterInfo(nMobTid);
		if (mobInfo == null)
			return;

		DTResourcesInfo resInfo = GameDataManager.GetClass().GetDTResourcesInfo(mobInfo.nMobResTid);
		if (resInfo == null)
			return;

		string strResKey = resInfo.GetResourceFullPath();
		AddRes(strResKey, LoadOrigin(resInfo), 1);
	}

	/// <summary>
	/// Rents a copy of strResKey, active, under parent (null: the scene root).
	/// </summary>
	public GameObject RentRes(string strResKey, Transform parent)
	{
		if (string.IsNullOrEmpty(strResKey))
			return null;

		GameObject obj = Rent(strResKey, GetPool(strResKey, null));
		if (obj != null)
		{
			obj.transform.SetParent(parent, false);
		}

		return obj;
	}

	public void RentResOut(ref string strResKey, out GameObject obj)
	{
		obj = RentRes(strResKey, null);
	}

	public void RentResOut(ref DTResourcesInfo resInfo, out GameObject obj)
	{
		obj = null;

		if (resInfo == null)
			return;

		string strResKey = resInfo.GetResourceFullPath();

		ResPool pool = null;
		if (!m_dicResPool.TryGetValue(strResKey, out pool) || pool.m_objOrigin == null)
		{
			pool = GetPool(strResKey, LoadOrigin(resInfo));
		}

		obj = Rent(strResKey, pool);
		if (obj != null)
		{
			obj.transform.SetParent(null, false);
		}
	}

	/// <summary>
	/// Rents a copy of an original object (an effect or bullet prefab); its pool is keyed by the
	/// original itself.
	/// </summary>
	public void RentResOut(ref Object objOrigin, out GameObject obj)
	{
		obj = null;

		if (objOrigin == null)
			return;

		string strResKey = string.Format("{0}#{1}", objOrigin.name, objOrigin.GetInstanceID());

		obj = Rent(strResKey, GetPool(strResKey, objOrigin));
		if (obj != null)
		{
			obj.transform.SetParent(null, false);
		}
	}

	/// <summary>
	/// Rents a bare character body: equipment rented onto it before it was returned (pooled
	/// copies below it) goes back to its own pools, so the caller dresses it anew.
	/// </summary>
	public void RentResOutCharBody(ref DTResourcesInfo resInfo, out GameObject obj)
	{
		RentResOut(ref resInfo, out obj);

		if (obj == null)
			return;

		ResPoolKey[] keys = obj.GetComponentsInChildren<ResPoolKey>(true);
		for (int i = 0; i < keys.Length; i++)
		{
			if (keys[i].gameObject == obj)
				continue;

			RestoreRes(keys[i].gameObject);
		}

		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Takes back a rented copy: inactive, under this manager, free for the next rent. An object
	/// that did not come from a pool is destroyed.
	/// </summary>
	public void RestoreRes(GameObject obj)
	{
		if (obj == null)
			return;

		ResPoolKey key = obj.GetComponent<ResPoolKey>();
		ResPool pool = null;

		if (key == null || !m_dicResPool.TryGetValue(key.m_strResPoolKey, out pool))
		{
			Destroy(obj);
			return;
		}

		if (pool.m_listFree.Contains(obj))
			return;

		PutFree(obj, pool);
	}

	ResPool GetPool(string strResKey, Object objOrigin)
	{
		ResPool pool = null;
		if (!m_dicResPool.TryGetValue(strResKey, out pool))
		{
			pool = new ResPool();
			m_dicResPool.Add(strResKey, pool);
		}

		if (objOrigin != null)
			pool.m_objOrigin = objOrigin;

		if (pool.m_objOrigin == null)
			pool.m_objOrigin = Resources.Load(strResKey, typeof(GameObject));

		return pool;
	}

	/// <summary>
	/// Bundles first, unless resources load locally; the Resources folder otherwise.
	/// </summary>
	Object LoadOrigin(DTResourcesInfo resInfo)
	{
		Object objOrigin = AssetBundleManager.GetClass().LoadObjCheckLocal(resInfo);

		if (objOrigin == null)
			objOrigin = Resources.Load(resInfo.GetResourceFullPath(), typeof(GameObject));

		return objOrigin;
	}

	GameObject Rent(string strResKey, ResPool pool)
	{
		GameObject obj = null;

		// Copies destroyed while out (with their scene) are dropped here.
		while (pool.m_listFree.Count > 0)
		{
			GameObject free = pool.m_listFree[pool.m_listFree.Count - 1];
			pool.m_listFree.RemoveAt(pool.m_listFree.Count - 1);

			if (free != null)
			{
				obj = free;
				break;
			}
		}

		if (obj == null)
			obj = MakeCopy(strResKey, pool);

		if (obj != null)
		{
			// A copy back from an earlier use stands on the original's layer again (a fallen
			// monster was moved off it).
			GameObject origin = pool.m_objOrigin is Component ? ((Component)pool.m_objOrigin).gameObject : pool.m_objOrigin as GameObject;
			if (origin != null)
				obj.layer = origin.layer;

			obj.SetActive(true);
		}

		return obj;
	}

	GameObject MakeCopy(string strResKey, ResPool pool)
	{
		if (pool.m_objOrigin == null)
			return null;

		Object copy = Instantiate(pool.m_objOrigin);

		GameObject obj = copy as GameObject;
		if (obj == null && copy is Component)
			obj = ((Component)copy).gameObject;

		if (obj == null)
			return null;

		obj.name = pool.m_objOrigin.name;

		ResPoolKey key = obj.GetComponent<ResPoolKey>();
		if (key == null)
			key = obj.AddComponent<ResPoolKey>();

		key.m_strResPoolKey = strResKey;

		return obj;
	}

	void PutFree(GameObject obj, ResPool pool)
	{
		obj.SetActive(false);
		obj.transform.SetParent(transform, false);
		pool.m_listFree.Add(obj);
	}
}
