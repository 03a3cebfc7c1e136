/*
 * Keeps one selected index across a set of CRadioBtn children and redraws every button when that
 * index changes. Buttons are matched by their m_nIndex, not by their position in the array. A
 * selection comes from a button click or from code: SetSelectIndex fires m_funcSelect only when
 * the index actually changes, while SetSelectWithOutCallback updates the visuals silently.
 * CollectButton fills the array from active direct children and can renumber them.
 */
using System;
using UnityEngine;

public class CRadioBtnCtrl : MonoBehaviour
{
    public CRadioBtn[] m_radioBtns;
    public int m_nNowSelectIndex;
    public Action<int> m_funcSelect;
    public bool m_bIgnoreSelectOnStart = false;
    
    void Start() 
    {
        // Reset to -1 so that selecting 0 below passes the same-index guard, which draws the
        // buttons and fires the callback.
        m_nNowSelectIndex = -1;
        if (!m_bIgnoreSelectOnStart)
        {
            SetSelectIndex(0);
        }
    }

    public void  SetSelectIndex(int nIndex) 
    {
        // Clicking the current option again does nothing, so m_funcSelect runs only on a real
        // change.
        if (m_nNowSelectIndex == nIndex) 
        {
            return;
        }
        m_nNowSelectIndex = nIndex;
        for (int i = 0; i < m_radioBtns.Length; i++) 
        {
            if (m_radioBtns[i] != null) 
            {
                // Every button whose m_nIndex equals nIndex is selected, so duplicate indices
                // light up together. An index with no match leaves all buttons deselected.
                m_radioBtns[i].SetSelect(m_radioBtns[i].m_nIndex == nIndex);
            }
        }

        if (m_funcSelect != null) {
            m_funcSelect(nIndex);
        }
    }

    public void SetSelectWithOutCallback(int nIndex)
    {
        // Has no same-index check and fires no callback, so it always redraws.
        m_nNowSelectIndex = nIndex;
        for (int i = 0; i < m_radioBtns.Length; i++)
        {
            if (m_radioBtns[i] != null)
            {
                m_radioBtns[i].SetSelect(m_radioBtns[i].m_nIndex == nIndex);
            }
        }
    }

    public void Freeze(float alpha = 0.5f) {
        for (int i = 0; i < m_radioBtns.Length; ++i) {
            CRadioBtn btn = m_radioBtns[i];
            if (btn) {
                btn.Freeze(alpha);
            }
        }
    }

    public void Melt() {
        for (int i = 0; i < m_radioBtns.Length; ++i) {
            CRadioBtn btn = m_radioBtns[i];
            if (btn) {
                btn.Melt();
            }
        }
    }

    /// <summary>
    /// Matches by m_nIndex and hides or shows every button with that index; the selection state is
    /// not changed.
    /// </summary>
    public void SetVisibleSubBtn(bool bVisible, int index)
    {
        for (int i = 0; i < m_radioBtns.Length; i++)
        {
            if (m_radioBtns[i] != null && m_radioBtns[i].m_nIndex == index)
            {
                m_radioBtns[i].gameObject.SetActive(bVisible);
            }
        }
    }

    public void SetVisibleAllSubBtn(bool bVisible)
    {
        for (int i = 0; i < m_radioBtns.Length; i++) 
        {
            if (m_radioBtns[i] != null)
            {
                m_radioBtns[i].gameObject.SetActive(bVisible);
            }
        }
    }

    [ContextMenu("Collect")]
    public void CollectButton(bool autoIndex = false)
    {
        System.Collections.Generic.List< CRadioBtn> list = new System.Collections.Generic.List<CRadioBtn>();

        CRadioBtn radiobtn = null;

        // Scans only direct, active children, in hierarchy order; inactive children and deeper
        // descendants are skipped.
        for(int i = 0, length = this.transform.childCount; i < length; i++)
        {
            Transform childTransform = this.transform.GetChild(i);

            if(childTransform != null && NGUITools.GetActive(childTransform.gameObject))
            {
                radiobtn = childTransform.GetComponent< CRadioBtn>();
                if(radiobtn != null)
                {
                    list.Add(radiobtn);
                }
            }
        }

        m_radioBtns = list.ToArray();

        if(autoIndex)
        {
            // With autoIndex, indices become positions in that order, e.g. three active children
            // get 0, 1 and 2.
            for(int i = 0, length = m_radioBtns.Length; i < length; i++)
            {
                m_radioBtns[i].m_nIndex = i;
            }
        }
    }

    [ContextMenu("Collect Auto")]
    public void CollectButtonAuto()
    {
        CollectButton(true);
    }

    void OnDestroy()
    {
        for(int i = 0; i < m_radioBtns.Length; i++)
        {
            m_radioBtns[i] = null;
        }

        m_funcSelect = null;
    }
}
