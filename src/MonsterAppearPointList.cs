/*
 * Picks monster spawn positions from a fixed set of marker points. Start caches each marker's
 * position and hides it, so m_pos must be filled before GetAppearPos is used. GetAppearPos
 * measures each point's distance from a base position, sorts the list nearest first, and picks the
 * least-used point at least 1.5 units away, then raises its use count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AppearPointInfo {
	public Transform				m_trans;
	public Vector3					m_pos;
	public int						m_nAppearCount;
	public float					m_fNowDistance;
}

public class MonsterAppearPointList : MonoBehaviour {
	public List<AppearPointInfo>	m_listAppearPointInfo = new List<AppearPointInfo>();
	
	void Start () {
		for(int ii=0;ii<m_listAppearPointInfo.Count;ii++) {
			AppearPointInfo appearInfo = m_listAppearPointInfo[ii];
			Vector3 posResult = appearInfo.m_trans.position;
			appearInfo.m_pos = posResult;
			appearInfo.m_trans.gameObject.SetActive(false);
		}
	}
	
	public void SortPos(Vector3 basePos) {
		SetDistancePointInfo(basePos);
		
		// Sorts the list itself, so a point's index changes between calls.
		m_listAppearPointInfo.Sort(delegate(AppearPointInfo a, AppearPointInfo b) {
			return a.m_fNowDistance.CompareTo(b.m_fNowDistance);
		});
	}
	
	public Vector3 GetAppearPos(Vector3 basePos) {
		Vector3 vecResult = Vector3.zero;

		SortPos(basePos);
		int nCount = 999999;
		int nIndex = -1;
		//count 가 주변 몇 미터 안에 있는 갯수와 같은 값일 수 도 있다.
		float fMinDistance = 1.5f;
 		for(int ii=0;ii<m_listAppearPointInfo.Count;ii++) {
			// A strict > keeps the nearest point on ties. For example, counts 0, 0, 1 at distances
			// 1.0, 2.0, 3.0: the point at 1.0 is too close, so the one at 2.0 wins. If no point is
			// 1.5 units away, Vector3.zero is returned.
			if(nCount > m_listAppearPointInfo[ii].m_nAppearCount && fMinDistance <= m_listAppearPointInfo[ii].m_fNowDistance) {
				nCount = m_listAppearPointInfo[ii].m_nAppearCount;
				nIndex = ii;
			}
		}
		if(nIndex != -1) {
			m_listAppearPointInfo[nIndex].m_nAppearCount++;
			vecResult = m_listAppearPointInfo[nIndex].m_pos;
		}
		
		return vecResult;
	}
	
	public void SetDistancePointInfo(Vector3 _pos) {
		float fDistance = 0;
		for(int ii=0;ii<m_listAppearPointInfo.Count;ii++) {
			fDistance = UtilityEx.GetDistance(_pos, m_listAppearPointInfo[ii].m_pos);
			m_listAppearPointInfo[ii].m_fNowDistance = fDistance;
		}
	}
}
