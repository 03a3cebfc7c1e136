/*
 * Drives the character-select scene: four sets of CharView models (sets 0 to 2 wear showcase gear
 * from the character tables, set 3 the player's real gear), a sequence list per job, and per-job
 * map and event objects. SetSelectChar picks set and job, hides every set, stops all sequences and
 * plays the job's first sequence; 0.1 seconds later SetActiveChar shows the chosen model and map.
 * Update waits for that first sequence to stop, switches the model to its mode-base motion and
 * starts the second sequence. OnDestroy destroys every remaining model, map and event object
 * immediately.
 */
using the_nine_define;
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_game_item;

public class CharViewControllerSelect : MonoBehaviour 
{
    /// <summary>
    /// Also used as an index into m_charViews, m_objMaps and m_objsCharEvent, so those arrays are
    /// ordered by the job enum values.
    /// </summary>
    public E_CHAR_JOB_TYPE m_nowSelectChar;

    public CharView[] m_charViews_0;
    public CharView[] m_charViews_1;
    public CharView[] m_charViews_2;
    public CharView[] m_charViews_3;

    /// <summary>
    /// The set chosen by SetSelectChar; stays null until the first call with an index 0 to 3.
    /// </summary>
    private CharView[] m_charViews;

    public GameObject[] m_objsCharEvent;

    /// <summary>
    /// Per-job sequence lists indexed by m_nPlayStep; Update and PlayCharEvent together use entries
    /// 0 and 1.
    /// </summary>
    public WellFired.USSequencer[] m_seqsChar00;
    public WellFired.USSequencer[] m_seqsChar01;
    public WellFired.USSequencer[] m_seqsChar02;
    public WellFired.USSequencer[] m_seqsChar03;

    public GameObject[] m_objMaps;

    /// <summary>
    /// 0 while the selected job's first sequence plays; Update raises it to 1, after which Update
    /// does nothing until SetSelectChar resets it.
    /// </summary>
    private int m_nPlayStep;

    /// <summary>
    /// DestroyImmediate removes objects at once instead of at frame end; null slots are skipped.
    /// </summary>
    private void OnDestroy()
    {
        int i = 0;
        int j = 0;

        for (i = 0; i < m_charViews_0.Length; i++)
        {
            if (m_charViews_0[i] != null)
            {
                DestroyImmediate(m_charViews_0[i].gameObject);
            }
        }

        for (j = 0; j < m_charViews_1.Length; j++)
        {
            if (m_charViews_1[j] != null)
            {
                DestroyImmediate(m_charViews_1[j].gameObject);
            }
        }

        for (j = 0; j < m_charViews_2.Length; j++)
        {
            if (m_charViews_2[j] != null)
            {
                DestroyImmediate(m_charViews_2[j].gameObject);
            }
        }

        for (j = 0; j < m_charViews_3.Length; j++)
        {
            if (m_charViews_3[j] != null)
            {
                DestroyImmediate(m_charViews_3[j].gameObject);
            }
        }

        for (i = 0; i < m_objMaps.Length; i++)
        {
            if (m_objMaps[i] != null)
            {
                DestroyImmediate(m_objMaps[i].gameObject);
            }
        }

        for (i = 0; i < m_objsCharEvent.Length; i++)
        {
            if (m_objsCharEvent[i] != null)
            {
                DestroyImmediate(m_objsCharEvent[i].gameObject);
            }
        }

    }

    void Update()
    {
        if (m_nPlayStep == 0)
        {
            WellFired.USSequencer seq = null;
            switch (m_nowSelectChar)
            {
                case E_CHAR_JOB_TYPE.WARRIOR:
                    {
                        seq = m_seqsChar00[m_nPlayStep];
                        break;
                    }
                case E_CHAR_JOB_TYPE.MAGE:
                    {
                        seq = m_seqsChar01[m_nPlayStep];
                        break;
                    }
                case E_CHAR_JOB_TYPE.ARCHER:
                    {
                        seq = m_seqsChar02[m_nPlayStep];
                        break;
                    }
                case E_CHAR_JOB_TYPE.ELEMENTALER:
                    {
                        seq = m_seqsChar03[m_nPlayStep];
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // Polled each frame: once the first sequence stops, the model switches to mode-base
            // motion and the second sequence starts.
            if (seq.IsPlaying == false)
            {
                // Only the slot whose index equals the selected job is touched.
                for (int j = 0; j < m_charViews.Length; j++)
                {
                    if (j == (int)m_nowSelectChar)
                    {
                        m_charViews[j].PlayMotionForCharSelectModeBase();
                    }
                }

                m_nPlayStep++;
                PlayCharEvent();
            }
        }
        
    }

    /// <summary>
    /// Equips all four sets in order; each call dresses every model of one set.
    /// </summary>
    public void RunEquipItemsForCharSelect()
    {
        EquipItemsForCharSelect(0);
        EquipItemsForCharSelect(1);
        EquipItemsForCharSelect(2);
        EquipItemsForCharSelect(3);
    }

    /// <summary>
    /// nIndex picks the set. Set 3 uses the player's equipped armour, weapon and wing, falling back
    /// to base armour and weapon tids, with a missing wing giving tid 0. Sets 0 to 2 take fixed
    /// showcase tids from DTCharacterInfo for that index. The player's character of each model's
    /// job is read even for sets 0 to 2, because the table row is found through its char_id.
    /// </summary>
    public void EquipItemsForCharSelect(int nIndex)
    {
        CharView[] charViews = null;
        
        switch(nIndex)
        {
            case 0:
                {
                    charViews = m_charViews_0;
                    break;
                }
            case 1:
                {
                    charViews = m_charViews_1;
                    break;
                }
            case 2:
                {
                    charViews = m_charViews_2;
                    break;
                }
            case 3:
                {
                    charViews = m_charViews_3;
                    break;
                }
            
        }

        for (int i = 0; i < charViews.Length; i++)
        {
            CharView view = charViews[i];
            if (view == null)
            {
                continue;
            }

            // nTid is reused for armour, weapon and wing in turn.
            int nTid = 0;
            PbufAccountInven pbufInven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            PbufCharacter pbufCharacter = MainGameManager.GetClass().GetCharacter(view.m_charJobType);

            //갑옷
            PbufEquipItem pbufEquipItemArmour = pbufInven.GetEquipItem(pbufCharacter.class_type,
               E_EQUIP_TYPE.ARMOUR, pbufCharacter);

            DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(pbufCharacter.char_id);

            if (nIndex == 3)
            {
                if (pbufEquipItemArmour == null)
                {
                    nTid = dtCharInfo.nBaseItemArmourTid;
                }
                else
                {
                    nTid = pbufEquipItemArmour.tid;
                }
            }
            else
            {
                nTid = dtCharInfo.GetCharSelectSceneItemArmourTids(nIndex);
            }

            // Armour goes on first; the weapon attribute below is read from the player's real
            // weapon even when sets 0 to 2 show a showcase weapon.
            view.EquipArmourStart(nTid);
            //캐릭터 선택 영상에는 무기에 속성 반영
            E_ATTRIBUTE_TYPE attri_type = pbufInven.GetEquipItemAttributeType(pbufCharacter, E_EQUIP_TYPE.WEAPON);

            //무기
            if (nIndex == 3)
            {
                PbufEquipItem pbufEquipItemWeapon = pbufInven.GetEquipItem(pbufCharacter.class_type,
               E_EQUIP_TYPE.WEAPON, pbufCharacter);

                if (pbufEquipItemWeapon == null)
                {
                    nTid = dtCharInfo.nBaseItemWeaponTid;
                }
                else
                {
                    nTid = pbufEquipItemWeapon.tid;
                }
            }
            else
            {
                nTid = dtCharInfo.GetCharSelectSceneItemWeaponTids(nIndex);
            }

            // 보조 리소스가 있는 무기일 경우 왼쪽 아이템도 장착시킴.
            DTEquipItemInfo dtEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(nTid);
            // Unlike CharViewController, which decides by job, the second call is chosen by the
            // weapon's table row: a nonzero nResIdForItemSub means EquipWeaponStart is called with
            // true and then false.
            bool bLeftEquip = false;
            if (dtEquipItemInfo.nResIdForItemSub == 0)
            {
                bLeftEquip = false;
            }
            else
            {
                bLeftEquip = true;
            }

            if (bLeftEquip)
            {
                view.EquipWeaponStart(nTid, attri_type, true);
                view.EquipWeaponStart(nTid, attri_type, false);
            }
            else
            {
                view.EquipWeaponStart(nTid, attri_type, true);
            }

            if (nIndex == 3)
            {
                PbufEquipItem pbufEquipItemWing = pbufInven.GetEquipItem(pbufCharacter.class_type, E_EQUIP_TYPE.WING, pbufCharacter);
                if (pbufEquipItemWing == null)
                {
                    nTid = 0;
                }
                else
                {
                    nTid = pbufEquipItemWing.tid;
                }
            }
            else
            {
                nTid = dtCharInfo.GetCharSelectSceneItemWingTids(nIndex);
            }

            // Tid 0 means no wing, from either an empty slot in set 3 or a showcase table entry of
            // 0.
            if (nTid == 0)
            {
                view.UnEquipWing();
            }
            else
            {
                view.EquipWingStart(nTid);
            }
        }
    }

    /// <summary>
    /// nSelectEquipIndex outside 0 to 3 leaves m_charViews at its previous set.
    /// </summary>
    public void SetSelectChar(E_CHAR_JOB_TYPE type, int nSelectEquipIndex)
    {
        //0,1,2 캐릭터 선택 연출용 장비
        //3 일반
        switch (nSelectEquipIndex)
        {
            case 0:
                {
                    m_charViews = m_charViews_0;
                    break;
                }
            case 1:
                {
                    m_charViews = m_charViews_1;
                    break;
                }
            case 2:
                {
                    m_charViews = m_charViews_2;
                    break;
                }
            case 3:
                {
                    m_charViews = m_charViews_3;
                    break;
                }

        }

        // All four sets are hidden first; SetActiveChar later shows only the chosen model.
        for (int i = 0; i < 4; i++)
        {
            SetActiveViews(i, false);
        }

        // Returns before any sequence is stopped when no set has ever been chosen.
        if (m_charViews == null)
        {
            return;
        }

        // Every job's sequences are stopped so switching mid-cutscene leaves no other job's
        // sequence running.
        for (int i = 0; i < m_seqsChar00.Length; i++)
        {
            WellFired.USSequencer seq = m_seqsChar00[i];
            seq.Stop();
        }

        for (int i = 0; i < m_seqsChar01.Length; i++)
        {
            WellFired.USSequencer seq = m_seqsChar01[i];
            seq.Stop();
        }

        for (int i = 0; i < m_seqsChar02.Length; i++)
        {
            WellFired.USSequencer seq = m_seqsChar02[i];
            seq.Stop();
        }

        for (int i = 0; i < m_seqsChar03.Length; i++)
        {
            WellFired.USSequencer seq = m_seqsChar03[i];
            seq.Stop();
        }

        // Reset before PlayCharEvent so the new job's first sequence plays and Update starts
        // polling it.
        m_nPlayStep = 0;

        m_nowSelectChar = type;
        // The loop runs to the set's length, and m_objsCharEvent is indexed with the same j, so it
        // needs at least as many entries.
        for (int j = 0; j < m_charViews.Length; j++)
        {
            if (j == (int)m_nowSelectChar)
            {
                m_objsCharEvent[j].gameObject.SetActive(true);
            }
            else
            {
                m_objsCharEvent[j].gameObject.SetActive(false);
            }
        }

        // SetActiveChar runs 0.1 seconds later, so the first sequence starts playing while the
        // models are still hidden.
        Invoke("SetActiveChar", 0.1f);
        PlayCharEvent();
    }

    /// <summary>
    /// For the selected job: shows map, model and event object, stops both select motions and every
    /// FxCtrlForResPool under this object, then plays select-base motion. Other jobs: hide the
    /// event object, play select-base on the model, then hide model and map.
    /// </summary>
    private void SetActiveChar()
    {
        for (int j = 0; j < m_charViews.Length; j++)
        {
            if (j == (int)m_nowSelectChar)
            {
                m_objMaps[j].SetActive(true);
                m_charViews[j].gameObject.SetActive(true);
                m_objsCharEvent[j].gameObject.SetActive(true);

                if (m_charViews[j] != null)
                {
                    m_charViews[j].StopMotionForCharSelectBase();

                    m_charViews[j].StopMotionForCharSelectModeBase();
                    FxCtrlForResPool[] fxArr = GetComponentsInChildren<FxCtrlForResPool>();
                    if(fxArr != null)
                    {
                        for (int i = 0; i < fxArr.Length; i++)
                        {
                            FxCtrlForResPool fx = fxArr[i];
                            fx.RunStop(true);
                        }
                    }

                    m_charViews[j].PlayMotionForCharSelectBase();
                }
            }
            else
            {
                m_objsCharEvent[j].gameObject.SetActive(false);
                m_charViews[j].PlayMotionForCharSelectBase();
                m_charViews[j].gameObject.SetActive(false);
                m_objMaps[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides every non-null model of set nIndex, 0 to 3.
    /// </summary>
    private void SetActiveViews(int nIndex, bool bActive)
    {
        CharView[] charViews = null;

        switch (nIndex)
        {
            case 0:
                {
                    charViews = m_charViews_0;
                    break;
                }
            case 1:
                {
                    charViews = m_charViews_1;
                    break;
                }
            case 2:
                {
                    charViews = m_charViews_2;
                    break;
                }
            case 3:
                {
                    charViews = m_charViews_3;
                    break;
                }
        }

        for (int i = 0; i < charViews.Length; i++)
        {
            CharView view =  charViews[i];
            if(view == null)
            {
                continue;
            }

            view.gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// Plays the selected job's sequence at m_nPlayStep; jobs outside the four cases play nothing.
    /// </summary>
    private void PlayCharEvent()
    {
        switch (m_nowSelectChar)
        {
            case E_CHAR_JOB_TYPE.WARRIOR:
                {
                    m_seqsChar00[m_nPlayStep].Play();
                    break;
                }
            case E_CHAR_JOB_TYPE.MAGE:
                {
                    m_seqsChar01[m_nPlayStep].Play();
                    break;
                }
            case E_CHAR_JOB_TYPE.ARCHER:
                {
                    m_seqsChar02[m_nPlayStep].Play();
                    break;
                }
            case E_CHAR_JOB_TYPE.ELEMENTALER:
                {
                    m_seqsChar03[m_nPlayStep].Play();
                    break;
                }
        }
    }
}
