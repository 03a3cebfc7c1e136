/*
 * Holds a character's combat stats and skill entries, and each frame advances skill and dodge
 * cooldowns while sending their progress to an optional joypad UI. OnEnable starts a coroutine
 * that calls ProcSkill and then ProcDodge once per frame. Both stop early while the battle manager
 * reports PAUSE or the UI manager has a popup running. Skills can be found by button slot, list
 * position or table id, and the table id lookup also moves the matching entry to that step.
 * StopSkillInfo resets playing entries so their cooldown starts again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharStatus : MonoBehaviour {
    public the_nine_define.E_CHAR_JOB_TYPE m_charJobType;
    public long m_lNowHp;
    public long m_lMaxHp;
    public bool m_bActiveDodge;
    public float m_fNowDodgeCoolTime;
    public float m_fMaxDodgeCoolTime;
    public uint m_nCha_Atk;
    public int m_nCha_Def;
    public float m_fCha_MoveSpeed;
    public float m_fCha_AtkSpeed;
    public float m_fCha_Critical;
    public float m_fCha_CriticalDamage;

    public float m_fCha_FireAtkAddRate;
    public float m_fCha_WaterAtkAddRate;
    public float m_fCha_ThunderAtkAddRate;

    public float m_fCha_FireDefAddRate;
    public float m_fCha_WaterDefAddRate;
    public float m_fCha_ThunderDefAddRate;


    public float m_fAddSkillDamageRate;
    public float m_fReduceSkillCoolTimeRate;
    public float m_fReduceDamageRate;
    
    /// <summary>
    /// 실제 데미지 최종적으로 오르거나 떨어지는 정도
    /// </summary>
    public float m_fEndAddDamageRate;
    /// <summary>
    /// 적에게 실제 입히는 데미지 최종 비율
    /// </summary>
    public float m_fEndReduceDamageRate;

    /// <summary>
    /// Entries here are the ones ProcSkill ticks each frame, while m_baseSkillInfo is reached only
    /// through slot -1 or a tid lookup and never gets a cooldown.
    /// </summary>
    public List<CharStatusSkillInfo> m_listSkillInfos;
    public CharStatusSkillInfo m_baseSkillInfo;

    public the_nine_define.E_MOB_ARMOUR_TYPE m_armourType;

    /// <summary>
    /// Handle of the running UpdateLoop, kept so OnEnable can stop the earlier loop before starting
    /// another, and never two run together.
    /// </summary>
    private Coroutine m_baseLoopCorutine = null;

    public DTMonsterInfo m_dtMonsterInfo;

    public JoyPadEx m_joyPadTarget;

    private Character m_charCtrl;

    public MotionStateInfo[] m_baseSkillMotionStateInfos;
    
    public MotionStateInfo[] m_skillMotionStateInfos;

    void Awake() {
        if( m_listSkillInfos == null ) {
            m_listSkillInfos = new List<CharStatusSkillInfo>();
        }

        // With dodge inactive and the timer already at the 2 second maximum, the first ProcDodge
        // tick passes the limit and makes dodge ready at once.
        m_fMaxDodgeCoolTime = 2;
        m_fNowDodgeCoolTime = 2;

        // Cached here because ProcDodge reads its motion state every frame.
        m_charCtrl = this.GetComponent<Character>();
    }


    void OnEnable() {

        if ( m_baseLoopCorutine != null ) {
            StopCoroutine( m_baseLoopCorutine );
            m_baseLoopCorutine = null;
        }
        m_baseLoopCorutine = StartCoroutine( UpdateLoop() );
    }

    public void AddSkill( CharStatusSkillInfo CharSkill ) {
        if (m_listSkillInfos == null) {
            m_listSkillInfos = new List<CharStatusSkillInfo>();
        }

        m_listSkillInfos.Add( CharSkill );
    }

    /// <summary>
    /// Slot -1 means the base skill; any other slot returns the first list entry with that button
    /// slot, or null if none has it.
    /// </summary>
    public CharStatusSkillInfo GetSkillInfoBySlotIdx( int nSlotIdx ) {
        if ( nSlotIdx == -1 ) {
            return m_baseSkillInfo;
        }

        if ( m_listSkillInfos != null ) {
            for ( int i = 0; i < m_listSkillInfos.Count; ++i ) {
                CharStatusSkillInfo charSkill = m_listSkillInfos[ i ];

                if ( charSkill.m_nIngameUseBtnSlotIndex == nSlotIdx ) {
                    return charSkill;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for a missing list, an index at or past Count, or -1; any other negative index
    /// goes straight to the list indexer.
    /// </summary>
    public CharStatusSkillInfo GetSkillInfoByIndex( int nIndex ) {
        if ( m_listSkillInfos == null ) {
            return null;
        }

        if ( m_listSkillInfos.Count <= nIndex ) {
            return null;
        }

        if ( nIndex == -1 ) {
            return null;
        }

        return m_listSkillInfos[ nIndex ];
    }

    /// <summary>
    /// The first pass returns the first ready, non-playing entry in list order whose slot is above
    /// the last one used; the second pass wraps around to the first ready entry. For example, with
    /// slots 0 and 2 ready and 2 last used, the first pass finds nothing and 0 is returned; -1
    /// means none is ready.
    /// </summary>
    public int GetActiveSkillSlotIndex(int lastUseSkillSlotIndex) {
        for ( int i = 0; i < m_listSkillInfos.Count; ++i ) {
            CharStatusSkillInfo charSkill = m_listSkillInfos[ i ];

            if ( charSkill.m_bPlay == false &&
                    charSkill.m_bAcitveSkill == true && 
                    charSkill.m_nIngameUseBtnSlotIndex > lastUseSkillSlotIndex) {
                return charSkill.m_nIngameUseBtnSlotIndex;
            }
        }

        for ( int i = 0; i < m_listSkillInfos.Count; ++i ) {
            CharStatusSkillInfo charSkill = m_listSkillInfos[i];

            if ( charSkill.m_bPlay == false &&
                 charSkill.m_bAcitveSkill == true ) {
                return charSkill.m_nIngameUseBtnSlotIndex;
            }
        }

        return -1;
    }

    public CharStatusSkillInfo GetSkillInfoBySkillTid( int nSkillTid ) {
        if ( m_listSkillInfos == null ) {
            return null;
        }

        for ( int i = 0; i < m_listSkillInfos.Count; ++i ) {
            for ( int j = 0; j < m_listSkillInfos[i].m_dtSkillInfos.Length; ++j ) {
                // A match sets the entry's current step to that table position and flags the step
                // change; the base skill is searched only after every list entry, and it gets the
                // step but no change flag.
                if( m_listSkillInfos[ i ].m_dtSkillInfos[ j ].nTid == nSkillTid ) {
                    m_listSkillInfos[ i ].m_nNowStep = j;
                    m_listSkillInfos[i].m_bNowStepChange = true;

                    return m_listSkillInfos[i];
                }
            }
        }

        for ( int j = 0; j < m_baseSkillInfo.m_dtSkillInfos.Length; ++j ) {
            if ( m_baseSkillInfo.m_dtSkillInfos[j].nTid == nSkillTid ) {
                m_baseSkillInfo.m_nNowStep = j;
                return m_baseSkillInfo;
            }
        }
        return null;
    }

    IEnumerator UpdateLoop() {
        while ( true ) {
            UpdateEx();
            // Yielding null resumes the loop on the next frame, so UpdateEx runs once per frame
            // while the coroutine lives.
            yield return null;
        }
    }

    void UpdateEx() {
        ProcSkill();
        ProcDodge();
    }

    public void ProcSkill() {
        // A pause or an open popup freezes every cooldown, because no time is added on those
        // frames.
        if ( BattleSceneManager.GetClass() != null ) {
            if ( BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PAUSE ) {
                return;
            }
        }

        if ( BattleSceneUIManager.GetClass() != null ) {
            if ( BattleSceneUIManager.GetClass().m_bRunPopup == true ) {
                return;
            }
        }

        // 스킬 Ui 업데이트 연출.

        for ( int i = 0 ; i < m_listSkillInfos.Count ; ++i ) {
            CharStatusSkillInfo charSkill = m_listSkillInfos[i];

            // A skill that is playing gets no cooldown time and its button gets a fill of 1 and a
            // time of -9999 each frame.
            if ( charSkill.m_bPlay == true ) {
                if ( m_joyPadTarget != null ) {
                    m_joyPadTarget.SetSkillCoolTime( charSkill.m_nIngameUseBtnSlotIndex, 1.0f, -9999 );
                }
                continue;
            }

            if ( charSkill.m_bAcitveSkill == false ) {
                // Seconds build up until they reach the maximum; the skill then turns ready and
                // its timer goes back to 0.
                charSkill.m_fNowCoolTime += Time.deltaTime;
                if ( charSkill.m_fNowCoolTime >= charSkill.m_fMaxCoolTime ) {
                    charSkill.m_bAcitveSkill = true;
                    charSkill.m_fNowCoolTime = 0;
                }
            }

            if ( charSkill.m_bAcitveSkill == false ) {
                // The UI gets the part still left and whole seconds remaining. For example, with a
                // maximum of 5 and 4.2 passed, the fill is 0.84, so 0.16 and (int)0.8 = 0 are
                // sent.
                float fBarFillAMount = charSkill.m_fNowCoolTime / charSkill.m_fMaxCoolTime;
                if ( fBarFillAMount >= 1.0f ) {
                    fBarFillAMount = 1.0f;
                    charSkill.m_fNowCoolTime = charSkill.m_fMaxCoolTime;
                }

                if ( m_joyPadTarget != null ) {
                    m_joyPadTarget.SetSkillCoolTime( charSkill.m_nIngameUseBtnSlotIndex, 1 - fBarFillAMount,
                        (int)( charSkill.m_fMaxCoolTime - charSkill.m_fNowCoolTime ) );
                }

                if ( fBarFillAMount >= 1.0f ) {
                    charSkill.m_fNowCoolTime = 0.0f;
                }
            } else {
                // A ready skill sends 0 cover and 0 seconds, and its timer stays at 0 until it is
                // used.
                float fBarFillAMount = 1.0f;
                if ( m_joyPadTarget != null ) {
                    m_joyPadTarget.SetSkillCoolTime( charSkill.m_nIngameUseBtnSlotIndex, 1 - fBarFillAMount, 0 );
                }

                if ( fBarFillAMount >= 1.0f ) {
                    charSkill.m_fNowCoolTime = 0;
                }
            }
        }
    }

    public void ProcDodge() {
        // Without a joypad the dodge cooldown does not advance at all, unlike skill cooldowns,
        // which tick regardless.
        if ( m_joyPadTarget == null ) {
            return;
        }

        if ( BattleSceneManager.GetClass() != null ) {
            if ( BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PAUSE ) {
                return;
            }
        }

        if ( BattleSceneUIManager.GetClass() != null ) {
            if ( BattleSceneUIManager.GetClass().m_bRunPopup == true ) {
                return;
            }
        }

        // While the DODGE motion runs, the timer is held at 0 and dodge is unavailable, so with a
        // 2 second maximum it is ready again 2 seconds after the motion ends.
        if ( m_charCtrl.m_nowCharMotionState == E_CHAR_MOTION_STATE.DODGE ) {
            if ( m_joyPadTarget != null ) {
                m_joyPadTarget.SetDodgeCoolTime( 1.0f, -9999 );
            }

            m_fNowDodgeCoolTime = 0;
            m_bActiveDodge = false;
            return;
        }

        if ( m_bActiveDodge == false ) {
            m_fNowDodgeCoolTime += Time.deltaTime;
            if ( m_fNowDodgeCoolTime >= m_fMaxDodgeCoolTime ) {
                m_fNowDodgeCoolTime = 0;
                m_bActiveDodge = true;
            }
        }

        if ( m_bActiveDodge == false ) {
            // Same fill and whole-seconds rule as the skill bars, sent to the dodge button.
            float fBarFillAMount = m_fNowDodgeCoolTime / m_fMaxDodgeCoolTime;
            if ( fBarFillAMount >= 1.0f ) {
                fBarFillAMount = 1.0f;
                m_fNowDodgeCoolTime = m_fMaxDodgeCoolTime;
            }

            if ( m_joyPadTarget != null ) {
                m_joyPadTarget.SetDodgeCoolTime( 1 - fBarFillAMount,
                    (int)( m_fMaxDodgeCoolTime - m_fNowDodgeCoolTime ) );
            }

            if ( fBarFillAMount >= 1.0f ) {
                m_fNowDodgeCoolTime = 0.0f;
            }
        } else {
            float fBarFillAMount = 1.0f;
            if ( fBarFillAMount >= 1.0f ) {
                fBarFillAMount = 1.0f;
                // The timer is set to the maximum only so the joypad gets 0 cover and 0 seconds,
                // and it is then put back to 0.
                m_fNowDodgeCoolTime = m_fMaxDodgeCoolTime;
            }

            if ( m_joyPadTarget != null ) {
                m_joyPadTarget.SetDodgeCoolTime( 1 - fBarFillAMount,
                    (int)( m_fMaxDodgeCoolTime - m_fNowDodgeCoolTime ) );
            }

            if ( fBarFillAMount >= 1.0f ) {
                m_fNowDodgeCoolTime = 0.0f;
            }
        }
    }

    public void StopSkillInfo() {
        if( m_listSkillInfos != null ) {
            for( int i = 0 ; i < m_listSkillInfos.Count ; ++i ) {
                CharStatusSkillInfo charSkill = m_listSkillInfos[i];

                if( charSkill == null ) {
                    continue;
                }

                // Only playing entries change. They go back to step 0, are flagged as changed,
                // lose their ready state so their cooldown runs again, and drop any queued next
                // skill. Null entries are skipped.
                if ( charSkill.m_bPlay == false ) {
                    continue;
                }

                charSkill.m_bPlay = false;
                charSkill.m_nNowStep = 0;
                charSkill.m_bNowStepChange = true;
                charSkill.m_bAcitveSkill = false;
                charSkill.m_bGoNextSkill = false;

            }
        }
    }
}
