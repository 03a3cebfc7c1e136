/*
 * Keeps two auto-battle flags, one for stage battles and one for open-field battles, and stores
 * them in PlayerPrefs as "1" or "0" strings. Call Init first, because the fields are only read
 * from storage there. IsAutoBattle and SetAutoBattle use the mode of the current
 * BattleSceneManager to choose the flag, so with no battle scene manager the getter returns false
 * and the setter does nothing.
 */
using UnityEngine;


[System.Serializable]
public class LocalSaveData
{
    public const string KEY_BASE_BATTLE_MODE_AUTO = "KEY_STAGE_MODE_AUTO";
    public const string KEY_OPENFIELD_BATTLE_MODE_AUTO = "KEY_OPENFIELD_AUTO";

    public bool m_bAutoStageMode;
    public bool m_bAutoOpenFieldMode;

    public LocalSaveData()
    {

    }

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////
    //
    //  begin
    //  load
    //
    public void Init()
    {
        // A key that is missing falls back to "0", so auto mode starts off.
        string strAutoStage = PlayerPrefs.GetString(KEY_BASE_BATTLE_MODE_AUTO, "0");
        string strAutoOpenField = PlayerPrefs.GetString(KEY_OPENFIELD_BATTLE_MODE_AUTO, "0");

        m_bAutoStageMode = Value.GetBool(ref strAutoStage);
        m_bAutoOpenFieldMode = Value.GetBool(ref strAutoOpenField);
    }

    /// <summary>
    /// Only the stored keys are deleted, and the fields keep their values until Init runs again and
    /// reads the "0" default.
    /// </summary>
    public void Clear()
    {
        PlayerPrefs.DeleteKey(KEY_BASE_BATTLE_MODE_AUTO);
        PlayerPrefs.DeleteKey(KEY_OPENFIELD_BATTLE_MODE_AUTO);
    }

    public bool IsAutoBattle()
    {
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                return m_bAutoOpenFieldMode;
            }
            else
            {
                return m_bAutoStageMode;
            }
        }
        return false;
    }

    public void SetAutoBattle(bool bAuto)
    {
        if (BattleSceneManager.GetClass() != null)
        {
            if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
            {
                // During the battle tutorial only the field changes, so the player's saved choice
                // comes back after the tutorial.
                if (!Singleton<BattleTutorial>.Instance.BattleTutorialing)
                    PlayerPrefs.SetString(KEY_OPENFIELD_BATTLE_MODE_AUTO, bAuto ? "1" : "0");

                m_bAutoOpenFieldMode = bAuto;
            }
            else
            {
                if(!Singleton<BattleTutorial>.Instance.BattleTutorialing)
                    PlayerPrefs.SetString(KEY_BASE_BATTLE_MODE_AUTO, bAuto ? "1" : "0");

                m_bAutoStageMode = bAuto;
            }
        }
    }
}
