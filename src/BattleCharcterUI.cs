/*
 * Shows a battle character's icon, labels and gauge. SetDieIcon turns on the death marker. On
 * destroy, it releases one reference on the atlas whose E_ATLAS_TYPE name matches the icon's atlas
 * name.
 */
using UnityEngine;
using System;

public class BattleCharcterUI : MonoBehaviour
{
	public UISprite m_sprCharIcon;
	public UILabel lbl_hp;
	public UILabel lbl_lv;
	public UILabel lbl_name;
	public GauageCtrl m_gaugeCtrl;
	public GameObject obj_die;

    void OnDestroy()
    {
        m_gaugeCtrl = null;

        DestroyImmediate(obj_die);

        if (UIAtlasManager.Instance != null)
        {
            // Enum.Parse throws if the atlas name is not an E_ATLAS_TYPE member.
            UIAtlasManager.Instance.UnLoadUIAtlasMat((E_ATLAS_TYPE)(int)(Enum.Parse(typeof(E_ATLAS_TYPE), m_sprCharIcon.atlas.name)));
        }
    }

	public void SetDieIcon()
	{
		obj_die.SetActive( true );
	}
}
