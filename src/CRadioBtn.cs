/*
 * Shows one option of a radio group as selected or not, and forwards clicks to the group
 * controller found in its parents. The controller then calls SetSelect on every member. Freeze and
 * Melt lock and unlock the button's input and change its alpha.
 */
using UnityEngine;

public class CRadioBtn : MonoBehaviour {
    public UISprite m_sprBackSelect;
    public UISprite m_sprBackNonSelect;
    public UILabel m_labelTextSelect;
    public bool m_bSelect;
    public int m_nTIDForText;
    public int m_nIndex;
    public CButton m_btnForSelf;
    public CRadioBtnCtrl m_radioBtnCtrl;

    void   Awake()
    {
        if (m_radioBtnCtrl == null)
            m_radioBtnCtrl = NGUITools.FindInParents<CRadioBtnCtrl>(this.gameObject);
        m_btnForSelf = this.gameObject.GetComponent<CButton>();
        if (m_btnForSelf != null) 
        {
            m_btnForSelf.m_btnFun = OnBtnSelect;
        }
    }

    /// <summary>
    /// m_sprBackSelect must be assigned; the non-selected background is optional and is skipped
    /// when missing.
    /// </summary>
    public void SetSelect(bool bValue) 
    {
        m_bSelect = bValue;

        m_sprBackSelect.gameObject.SetActive(bValue);
        
        if (m_sprBackNonSelect) 
        {
            m_sprBackNonSelect.gameObject.SetActive(!bValue);
        }
    }

    void OnBtnSelect() {

        if (_freeze) 
        {
            return;
        }

        if (m_radioBtnCtrl) {
            m_radioBtnCtrl.SetSelectIndex(m_nIndex);
        }
    }
    bool _freeze;
    /// <summary>
    /// Uses m_btnForSelf found in Awake. Turning off the collider stops taps from reaching the
    /// button, and the _freeze flag blocks OnBtnSelect as a second check.
    /// </summary>
    public void Freeze(float alpah) {
        _freeze = true;
        m_btnForSelf.SetActiveCollider(false);
        m_btnForSelf.SetBtnAlpha(alpah);
    }
    public void Melt() {
        _freeze = false;
        m_btnForSelf.SetActiveCollider(true);
        m_btnForSelf.SetBtnAlpha(1);
    }
}
