/*
 * Switches a weapon's effect objects to match its attribute and item grade, and destroys the
 * weapon's renderers and effect objects when the component is destroyed. SetWeaponInfo runs again
 * whenever the weapon is rebuilt, so it turns the unwanted effects off as well as turning the
 * wanted ones on.
 */
using UnityEngine;

public class FxCtrlForWeapon : MonoBehaviour
{
	public the_nine_define.E_ATTRIBUTE_TYPE	m_weaponAttType;

	public the_nine_define.E_ITEM_GRADE		m_itemGrade;

	public MeshRenderer						m_baseMeshRenderer;
	public SkinnedMeshRenderer				m_BaseSkinnedMeshRenderer;

	public GameObject						m_objFxFire;
	public GameObject						m_objFxWater;
	public GameObject						m_objFxThunder;

	/// <summary>
	/// Slot i is shown for the grade whose integer value is i + 1. Slots may be left null and are
	/// then skipped.
	/// </summary>
	public GameObject[]						m_objFxGrade = new GameObject[6];
	// 아이템 등급별 무기 이펙트는 다르게 처리..... 이렇게 1,2,3,4,5,6을 각각 넣고 얘를 true, false해준다......

	void OnDestroy()
	{
		if (m_baseMeshRenderer != null)
		{
			// Reading .material gives the renderer its own material instance, and that instance is
			// not freed along with the renderer, so it is destroyed first.
			Object.DestroyImmediate(m_baseMeshRenderer.material);
			Object.DestroyImmediate(m_baseMeshRenderer);
		}

		if (m_BaseSkinnedMeshRenderer != null)
		{
			Object.DestroyImmediate(m_BaseSkinnedMeshRenderer.material);
			Object.DestroyImmediate(m_BaseSkinnedMeshRenderer);
		}

		if (m_objFxFire != null)
		{
			DestroyRendererMaterial(m_objFxFire);
			Object.DestroyImmediate(m_objFxFire);
		}

		if (m_objFxWater != null)
		{
			DestroyRendererMaterial(m_objFxWater);
			Object.DestroyImmediate(m_objFxWater);
		}

		if (m_objFxThunder != null)
		{
			DestroyRendererMaterial(m_objFxThunder);
			Object.DestroyImmediate(m_objFxThunder);
		}
	}

	static void DestroyRendererMaterial(GameObject obj)
	{
		Renderer renderer = obj.GetComponent<Renderer>();
		if (renderer != null)
			Object.DestroyImmediate(renderer.material);
	}

	// 아이템 timeout이 되어 무기가 다시 만들어질때 호출...
	public void SetWeaponInfo(the_nine_define.E_ATTRIBUTE_TYPE att, the_nine_define.E_ITEM_GRADE grade)
	{
		m_weaponAttType = att;
		m_itemGrade		= grade;

		// An attribute value that has no case here leaves the three effect objects as they already
		// were.
		switch (m_weaponAttType)
		{
			case the_nine_define.E_ATTRIBUTE_TYPE.NONE :
				{
					m_objFxFire.SetActive(false);
					m_objFxWater.SetActive(false);
					m_objFxThunder.SetActive(false);
				}
				break;

			case the_nine_define.E_ATTRIBUTE_TYPE.FIRE :
				{
					m_objFxFire.SetActive(true);
					m_objFxWater.SetActive(false);
					m_objFxThunder.SetActive(false);
				}
				break;

			case the_nine_define.E_ATTRIBUTE_TYPE.WATER :
				{
					m_objFxFire.SetActive(false);
					m_objFxWater.SetActive(true);
					m_objFxThunder.SetActive(false);
				}
				break;

			case the_nine_define.E_ATTRIBUTE_TYPE.THUNDER :
				{
					m_objFxFire.SetActive(false);
					m_objFxWater.SetActive(false);
					m_objFxThunder.SetActive(true);
				}
				break;
		}

		for (int i = 0; i < m_objFxGrade.Length; ++i)
		{
			if (m_objFxGrade[i] != null)
			{
				// Grade values map to slots off by one, so a grade of 3 turns on m_objFxGrade[2].
				// A value of 0 or above 6 matches no slot, and every assigned slot is turned off.
				if (i == ((int)m_itemGrade - 1))
				{
					m_objFxGrade[i].SetActive(true);
				}
				else
				{
					m_objFxGrade[i].SetActive(false);
				}
			}
		}
	}
}
