using System;
using UnityEngine;

/// <summary>
/// Level-up table row per grade and level. Only the tid is stored plain; the other values decode on
/// read.
/// </summary>
[Serializable]
public class DTEquipItemLevelInfo
{
    public int _nTID;                               // : 고유ID
    public the_nine_define.E_ITEM_GRADE m_grade;    // : 등급
    public int _nLevel;                             // : 레벨
    /// <summary>
    /// Cumulative threshold: the amount still needed is this minus the current experience, e.g.
    /// 1000 - 200 = 800.
    /// </summary>
    public int _nExpNeed;                           // : 필요 경험치( 현재 경험치 + 경험치를 포함하여 지정합니다. ( 필요 경험치 : 1000 , 헌재 경험치 : 200 이라고 하면 필요한 경험치가 800이 되겠죠? )
    public int _nExpSacrifice;                      //: 희생 장비 경험치 셋팅
    public int _nCostSacrifice;                     // : 강화 비용 E_MONEY_TYPE::MONEY 와 연결해서 셋팅함

    public int nTID
    {
        get
        {
            return _nTID;
        }
    }
    public int nLevel
    {
        get
        {
            return Base64.SecureInt(_nLevel);
        }
    }
    public int nExpNeed
    {
        get
        {
            return Base64.SecureInt(_nExpNeed);
        }
    }
    public int nExpSacrifice
    {
        get
        {
            return Base64.SecureInt(_nExpSacrifice);
        }
    }
    public int nCostSacrifice
    {
        get
        {
            return Base64.SecureInt(_nCostSacrifice);
        }
    }
}
