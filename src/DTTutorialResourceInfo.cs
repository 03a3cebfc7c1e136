using UnityEngine;

/// <summary>
/// Tutorial resource table row: the text box, arrow, clip area and touch/drag guides of one
/// tutorial sub-step. Values are stored plainly except the arrow rotation.
/// </summary>
[System.Serializable]
public class DTTutorialResourceInfo
{
	public int			_nTid;
	public int			_nTextTid;					// : 설명 Text Tid
	public Vector2		m_vecTextBoxPos;			// : 텍스트 박스 위치
	public int			_nPortraitResourctTid;		// : 초상화 리소스 Tid
	public string		_fArrowRotation;			// : 화살표 회전
	public Vector2		m_vecArrowPos;				// : 화살표 위치
	public Vector4		m_vecClipArea;				// : 클립 영역
	public bool			m_bTouchSkip;				// : 터치로 넘기기
	public int			_nTouchZoneResourceTid;		// : 터치 영역 리소스 Tid
	public int			_nDragResourceTid;			// : 드래그 리소스 Tid
	public Vector4		m_vecDragResourcePosition;	// : 드래그 리소스 위치 (x, y)
}
