using UnityEngine;

/// <summary>
/// Scene-wide singleton of the open field: finds the field's collectables and NPCs for the quest
/// walk. GetClass is null before Awake and after OnDestroy.
/// </summary>
public class OpenFieldObjectManager : MonoBehaviour
{
	static OpenFieldObjectManager s_instance = null;

	public static OpenFieldObjectManager GetClass()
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
	/// The nearest collectable of that collect tid from objFrom that can be taken now; null when
	/// none.
	/// </summary>
	public GameObject GetNearestCollectObject(int nCollectTid, GameObject objFrom)
	{
		OpenFieldCollectObject[] collects = FindObjectsOfType<OpenFieldCollectObject>();

		GameObject nearest = null;
		float fNearest = float.MaxValue;

		for (int i = 0; i < collects.Length; ++i)
		{
			OpenFieldCollectObject collect = collects[i];
			if (collect.m_nCollectTid != nCollectTid || collect.IsCollectable == false)
				continue;

			float fDis = (objFrom != null) ? Vector3.Distance(objFrom.transform.position, collect.transform.position) : 0.0f;
			if (fDis < fNearest)
			{
				fNearest = fDis;
				nearest = collect.gameObject;
			}
		}

		return nearest;
	}

	/// <summary>
	/// The field's NPC of that NPC tid, or null.
	/// </summary>
	public GameObject FindNPCObject(int nNpcTid)
	{
		LobbyNPCObject[] npcs = FindObjectsOfType<LobbyNPCObject>();

		for (int i = 0; i < npcs.Length; ++i)
		{
			if (npcs[i].NPCTid == nNpcTid)
				return npcs[i].gameObject;
		}

		return null;
	}
}
