/*
 * Picks one of several prebuilt range marks from a skill's area shape and size, scales it and
 * plays it at this object's position. It remembers which mark is shown so that it can be stopped
 * later.
 */
using UnityEngine;

public class AtkRangeMarkCtrl : MonoBehaviour {

	public AtkRangeMark[] m_atkRangeMarks;
	public int m_nNowSelectAtkRangeMarkIndex;

	// Use this for initialization
	void Start () 
	{		

		if(m_atkRangeMarks == null)
			return;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowAtkRangeMArk(
		bool bShow,
		the_nine_define.E_SKILL_APPLY_CHECK_TARGET_TYPE checkType = default(the_nine_define.E_SKILL_APPLY_CHECK_TARGET_TYPE),
		float fAngle = 0f, 
		float fLenght = 0f,
		float fWidth = 0f
		)
	{
		if(m_atkRangeMarks == null)
			return;

		// Hiding stops the remembered mark and sets the index to -1 to mean nothing is selected.
		if(bShow == false)
		{
			if(m_nNowSelectAtkRangeMarkIndex != -1)
			{
				m_atkRangeMarks[m_nNowSelectAtkRangeMarkIndex].Stop();
				m_nNowSelectAtkRangeMarkIndex = -1;
			}
		}
		else
		{
			switch(checkType)
			{
			case the_nine_define.E_SKILL_APPLY_CHECK_TARGET_TYPE.RING_RANGE:

				// Ring shapes map by angle to slots 0 to 4. For example, angle 75 picks slot 1,
				// and length 3 gives a scale of (6, 1, 6).
				if(fAngle <= 60)
				{
					m_nNowSelectAtkRangeMarkIndex = 0;
				}
				else if(fAngle <= 90)
				{
					m_nNowSelectAtkRangeMarkIndex = 1;
				}
				else if(fAngle <= 120)
				{
					m_nNowSelectAtkRangeMarkIndex = 2;
				}
				else if(fAngle <= 180)
				{
					m_nNowSelectAtkRangeMarkIndex = 3;
				}
				else
				{
					m_nNowSelectAtkRangeMarkIndex = 4;
				}

				m_atkRangeMarks[m_nNowSelectAtkRangeMarkIndex].transform.localScale = new Vector3(fLenght * 2.0f, 1.0f, fLenght * 2.0f);
				break;

			case the_nine_define.E_SKILL_APPLY_CHECK_TARGET_TYPE.RECT_RANGE:
				// Rectangles use slot 5, so the array needs at least six entries.
				m_nNowSelectAtkRangeMarkIndex = 5;
				m_atkRangeMarks[m_nNowSelectAtkRangeMarkIndex].transform.localScale = new Vector3(fWidth * 2.0f, 1.0f, fLenght * 2.0f);
				break;

			default:
				return;
			}

			// Any other check type returns above without playing a marker.
			m_atkRangeMarks[m_nNowSelectAtkRangeMarkIndex].Play(transform.position);
		}
	}


}
