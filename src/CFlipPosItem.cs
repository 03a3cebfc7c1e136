using UnityEngine;

/// <summary>
/// One item of a CFlipPosCtrl ring. The controller gives it a target slot and resets m_fStep to 0;
/// as m_fStep climbs to 1 the item moves from its base slot to the target slot (position, scale
/// and alpha), and at 1 the target becomes the new base.
/// </summary>
public class CFlipPosItem : MonoBehaviour
{
	public CFlipPosCtrl		m_flipCtrl = null;			// 소속 컨트롤러
	public CFlipPosInfo		m_BasePosInfo = null;		// 출발 위치
	public CFlipPosInfo		m_targetPosInfo = null;		// 목표 위치
	public int				m_nTargetIndex = 0;			// 목표 위치 번호
	public float			m_fStep = 1;				// 이동 진행 (0~1)
	public bool				m_bClick = false;			// 선택 중

	UIWidget[]				m_widgets;

	void Update()
	{
		if (m_BasePosInfo == null || m_targetPosInfo == null)
			return;

		float fStep = Mathf.Clamp01(m_fStep);

		Transform baseTrans = m_BasePosInfo.transform;
		Transform targetTrans = m_targetPosInfo.transform;

		transform.localPosition = Vector3.Lerp(baseTrans.localPosition, targetTrans.localPosition, fStep);
		transform.localScale = Vector3.Lerp(m_BasePosInfo.m_localScale, m_targetPosInfo.m_localScale, fStep);

		if (m_widgets == null)
			m_widgets = GetComponentsInChildren<UIWidget>(true);

		float fAlpha = Mathf.Lerp(m_BasePosInfo.m_fAlpha, m_targetPosInfo.m_fAlpha, fStep);

		for (int i = 0; i < m_widgets.Length; i++)
		{
			m_widgets[i].alpha = fAlpha;
		}

		if (fStep >= 1)
		{
			m_BasePosInfo = m_targetPosInfo;
		}
	}
}
