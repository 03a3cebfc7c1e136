/*
 * Keeps one persistent holder of up to four CharResPathInfos, read from named children. It
 * resolves effect names to resource paths by asking those entries in order.
 */
using UnityEngine;

public class CharResPathInfoManager : MonoBehaviour {

	private static CharResPathInfoManager s_instance = null;

	public static CharResPathInfoManager GetClass()
	{
		if(s_instance == null)
		{
			s_instance = FindObjectOfType(typeof(CharResPathInfoManager)) as CharResPathInfoManager;
		}
		
		// A holder created here has no children, so Awake, which runs during AddComponent, leaves
		// all four entries null and GetFxPath returns empty.
		if(s_instance == null)
		{
			GameObject obj = new GameObject("CharResPathInfoManager");			
			s_instance = obj.AddComponent(typeof(CharResPathInfoManager)) as CharResPathInfoManager;
			
			DontDestroyOnLoad(obj);
		}
		
		return s_instance;
	}

	public CharResPathInfos[] m_charResPathInfos;

	private void Awake()
	{
		s_instance = this;

		DontDestroyOnLoad(s_instance.gameObject);

		m_charResPathInfos = new CharResPathInfos[4];		
		// Children must be named CharInfo_00 to CharInfo_03; a missing child leaves its entry null.
		m_charResPathInfos[0] = FindCharInfo("CharInfo_00");
		m_charResPathInfos[1] = FindCharInfo("CharInfo_01");
		m_charResPathInfos[2] = FindCharInfo("CharInfo_02");
		m_charResPathInfos[3] = FindCharInfo("CharInfo_03");
	}

	private CharResPathInfos FindCharInfo(string strChildName)
	{
		Transform child = transform.FindChild(strChildName);
		return child != null ? child.gameObject.GetComponent<CharResPathInfos>() : null;
	}

	private void OnDestroy()
	{
		m_charResPathInfos[0] = null;
		m_charResPathInfos[1] = null;
		m_charResPathInfos[2] = null;
		m_charResPathInfos[3] = null;

		// Clearing the static makes the next GetClass search for a holder or create one again.
		s_instance = null;
	}

	public string GetFxPath(string strName)
	{
		string strPath = string.Empty;

		// The first entry with a non-empty path wins, and with no match the result is
		// string.Empty.
		for(int i=0; i<m_charResPathInfos.Length; i++)
		{
			if(m_charResPathInfos[i] != null)
			{
				strPath = m_charResPathInfos[i].GetFxPath(strName);

				if(strPath != string.Empty)
					break;
			}
		}

		return strPath;
	}
}
