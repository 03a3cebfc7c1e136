/*
 * Shows at most one wing effect object, chosen by item grade. Awake hides all six so that nothing
 * shows before the first SetInfo. SetInfo hides them again before turning on the one for the new
 * grade, because it runs again each time the item is rebuilt.
 */
using UnityEngine;

public class FxCtrlForWing : MonoBehaviour
{
	public the_nine_define.E_ITEM_GRADE m_itemGrade;

	public GameObject m_objFxNormal;
	public GameObject m_objFxMagic;
	public GameObject m_objFxRare;
	public GameObject m_objFxUniq;
	public GameObject m_objFxLegend;
	public GameObject m_objFxMyth;
	
	void Awake()
	{
		if (m_objFxNormal != null)
		{
			m_objFxNormal.SetActive(false);
		}
		
		if (m_objFxMagic != null)
		{
			m_objFxMagic.SetActive(false);
		}
		
		if (m_objFxRare != null)
		{
			m_objFxRare.SetActive(false);
		}
		
		if (m_objFxUniq != null)
		{
			m_objFxUniq.SetActive(false);
		}

		if (m_objFxLegend != null)
		{
			m_objFxLegend.SetActive(false);
		}

		if (m_objFxMyth != null)
		{
			m_objFxMyth.SetActive(false);
		}
	}

	// 아이템 timeout이 되어 다시 만들어질때 호출.....
	public void SetInfo(the_nine_define.E_ITEM_GRADE grade)
	{
		m_itemGrade = grade;

		// Because everything is hidden first, switching from one grade to another never leaves two
		// effects visible.
		if (m_objFxNormal != null)
		{
			m_objFxNormal.SetActive(false);
		}
		
		if (m_objFxMagic != null)
		{
			m_objFxMagic.SetActive(false);
		}
		
		if (m_objFxRare != null)
		{
			m_objFxRare.SetActive(false);
		}
		
		if (m_objFxUniq != null)
		{
			m_objFxUniq.SetActive(false);
		}

		if (m_objFxLegend != null)
		{
			m_objFxLegend.SetActive(false);
		}
		
		if (m_objFxMyth != null)
		{
			m_objFxMyth.SetActive(false);
		}

		// NONE, and any grade without a case, leaves every effect hidden. LEGEND and MYTH check
		// their object for null before turning it on, so those two may be left unassigned.
		switch (m_itemGrade)
		{
			case the_nine_define.E_ITEM_GRADE.NONE :
				{
					// 0입니다......
				}
				break;
			
			case the_nine_define.E_ITEM_GRADE.NORMAL :
				m_objFxNormal.SetActive(true);
				break;
			
			case the_nine_define.E_ITEM_GRADE.MAGIC :
				m_objFxMagic.SetActive(true);
				break;
			
			case the_nine_define.E_ITEM_GRADE.RARE :
				m_objFxRare.SetActive(true);
				break;
			
			case the_nine_define.E_ITEM_GRADE.UNIQ :
				m_objFxUniq.SetActive(true);
				break;

			case the_nine_define.E_ITEM_GRADE.LEGEND :
				{
					if (m_objFxLegend != null)
					{
						m_objFxLegend.SetActive(true);
					}
				}
				break;
			
			case the_nine_define.E_ITEM_GRADE.MYTH :
				{
					if (m_objFxMyth != null)
					{
						m_objFxMyth.SetActive(true);
					}
				}
				break;
		}
	}
}
