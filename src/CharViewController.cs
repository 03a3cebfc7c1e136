/*
 * Shows one character job's model at a time and dresses it in that character's equipment.
 * SetSelectChar records the job and follow-up motion, then SelectCharActive places and shows the
 * matching CharView, hides or destroys the rest, equips it through RunEquipItemsForNormal, plays
 * the follow-up motion and resets rotation. The PlayMotion helpers reach the active view by
 * casting m_nowSelectChar to an index into m_charViews, so slots must line up with the job enum
 * values.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game_item;
using the_nine_messages_game;
using the_nine_define;

public class CharViewController : MonoBehaviour {

    public enum eSET_CHARACTER_AFTER_MOTION
    {
        NORMAL,
        TRAINING,
        REBIRTH,
        DEFENCE_TOWN
    }

	public E_CHAR_JOB_TYPE m_nowSelectChar;
    /// <summary>
    /// Slots of unselected jobs become null once destroyed outside friend info mode.
    /// </summary>
    public CharView[] m_charViews;

	/// <summary>
	/// Optional anchor: when set, the selected view moves to its world position; when null, it sits
	/// at its parent's origin.
	/// </summary>
	public Transform m_transSelect;

    /// <summary>
    /// When set, equipment comes from this user's selected character and inventory instead of the
    /// local player's.
    /// </summary>
    public NetUserInfo m_netUserInfo = null;

    public bool m_bIgnoreEquipWeapon = false;
    /// <summary>
    /// When true, unselected views are only hidden so they can be selected again; when false they
    /// are destroyed.
    /// </summary>
    public bool m_isFriendInfoMode = false;

    private eSET_CHARACTER_AFTER_MOTION m_setCharacterAfterMotion = eSET_CHARACTER_AFTER_MOTION.NORMAL;

	//캐릭터 장비 장착
    public void RunEquipItemsForNormal(int nCharIndex = -1)
	{
        // nCharIndex -1 takes the selected character, any other value looks one up by index.
        // Missing armour or weapon fall back to base tids from DTCharacterInfo, a missing wing
        // removes the wing, and motion is restarted at the end.
        PbufCharacter pbufSelectCharacter = null;
        if (nCharIndex == -1)
        {
            pbufSelectCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        }
        else
        {
            pbufSelectCharacter = MainGameManager.GetClass().GetCharacter(nCharIndex);
        }

        PbufAccountInven pbufInven 
            = MainGameManager.GetClass().NetUserInfoMine.Inven;

        // nCharIndex is ignored here: the other user's selected character always wins.
        if (m_netUserInfo != null)
        {
            pbufSelectCharacter 
                = m_netUserInfo.User.GetSelectedCharacter();
            pbufInven = m_netUserInfo.Inven;
        }
		
        for (int i = 0; i < m_charViews.Length; i++)
		{
            CharView view = m_charViews[i];
			if( view == null )
			{
				continue;
			}

			// Only views of the character's class are dressed; others are left as they are.
			if (pbufSelectCharacter.class_type == view.m_charJobType)
			{
				PbufEquipItem armour_item = pbufInven.GetEquipItem(pbufSelectCharacter.class_type, 
                   E_EQUIP_TYPE.ARMOUR, pbufSelectCharacter);
				if( armour_item == null )
				{
					DTCharacterInfo dtCharInfo 
                        = GameDataManager.GetClass().GetDTCharacterInfo(pbufSelectCharacter.char_id);

                    view.EquipArmourStart(dtCharInfo.nBaseItemArmourTid);
				}
				else
				{
					view.EquipArmourStart(armour_item.tid);
				}
				
                // With m_bIgnoreEquipWeapon set, no weapon call is made, so the view's weapon is
                // not changed here.
                if (!m_bIgnoreEquipWeapon)
                {
                    PbufEquipItem weapon_item = pbufInven.GetEquipItem(pbufSelectCharacter.class_type, E_EQUIP_TYPE.WEAPON, pbufSelectCharacter);
                    E_ATTRIBUTE_TYPE attri_type = pbufInven.GetEquipItemAttributeType(pbufSelectCharacter, E_EQUIP_TYPE.WEAPON);

                    if (weapon_item == null)
                    {
                        DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(pbufSelectCharacter.char_id);

                        // Archers and mages get EquipWeaponStart twice, last argument true then
                        // false; other jobs get only the true call. The base weapon carries no
                        // attribute.
                        if (dtCharInfo.m_charJobType == E_CHAR_JOB_TYPE.ARCHER ||
                            dtCharInfo.m_charJobType == E_CHAR_JOB_TYPE.MAGE)
                        {
                            view.EquipWeaponStart(dtCharInfo.nBaseItemWeaponTid, E_ATTRIBUTE_TYPE.NONE, true);
                            view.EquipWeaponStart(dtCharInfo.nBaseItemWeaponTid, E_ATTRIBUTE_TYPE.NONE, false);
                        }
                        else
                        {
                            view.EquipWeaponStart(dtCharInfo.nBaseItemWeaponTid, E_ATTRIBUTE_TYPE.NONE, true);
                        }
                    }
                    else
                    {
                        // Same two-call rule for an equipped weapon, but the job is read from the
                        // character record rather than the table row, and the weapon's attribute
                        // is passed.
                        if (pbufSelectCharacter.class_type == E_CHAR_JOB_TYPE.ARCHER ||
                            pbufSelectCharacter.class_type == E_CHAR_JOB_TYPE.MAGE)
                        {
                            view.EquipWeaponStart(weapon_item.tid, attri_type, true);
                            view.EquipWeaponStart(weapon_item.tid, attri_type, false);
                        }
                        else
                        {
                            view.EquipWeaponStart(weapon_item.tid, attri_type, true);
                        }
                    }
                }

				PbufEquipItem wing_item = pbufInven.GetEquipItem(pbufSelectCharacter.class_type, E_EQUIP_TYPE.WING, pbufSelectCharacter);
				if( wing_item == null )
				{
					view.UnEquipWing();
				}
				else
				{
					view.EquipWingStart(wing_item.tid);
				}

				view.StopMotion();
				view.PlayMotion();
			}
		}
	}

	/// <summary>
	/// bCheckEqual true skips all work when the job is already selected; pass false to force
	/// re-placing and re-equipping the same job.
	/// </summary>
	public void SetSelectChar(E_CHAR_JOB_TYPE type, bool bCheckEqual = true, float fDelayTime = 0f,
        eSET_CHARACTER_AFTER_MOTION afterMotionType = eSET_CHARACTER_AFTER_MOTION.NORMAL)
	{
		if(m_charViews == null)
		{
			return;
		}

        if (bCheckEqual && m_nowSelectChar == type)
        {
            return;
        }

        m_setCharacterAfterMotion = afterMotionType;

        m_nowSelectChar = type;

        SelectCharActive();
	}

    /// <summary>
    /// Each slot is visited: the selected view is placed, shown and stopped; other views are hidden
    /// or destroyed by m_isFriendInfoMode. Equipping and the follow-up motion come after the loop.
    /// </summary>
    private void SelectCharActive()
    {
        for (int i = 0; i < m_charViews.Length; i++)
        {
            CharView view = m_charViews[i];
            if (view == null)
            {
                continue;
            }

            if (view.m_charJobType == m_nowSelectChar)
            {
                if (view != null)
                {
                    if (m_transSelect == null)
                    {
                        view.gameObject.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        view.gameObject.transform.position = m_transSelect.position;
                        if (m_nowSelectChar == E_CHAR_JOB_TYPE.ARCHER)
                        {
                            Vector3 vPos = view.gameObject.transform.position;
                            vPos.y += 0.05f;
                        }
                    }

                    view.gameObject.SetActive(true);

                    view.StopMotion();

                    // Searches the whole controller, so effects on any view are stopped, not only
                    // the selected one; without includeInactive Unity returns only components on
                    // active objects.
                    FxCtrlForResPool[] fxArr = GetComponentsInChildren<FxCtrlForResPool>();
                    if (fxArr != null)
                    {
                        for (int j = 0; j < fxArr.Length; j++)
                        {
                            FxCtrlForResPool fx = fxArr[j];
                            fx.RunStop(true);
                        }
                    }
                }
            }
            else
            {
                if (m_isFriendInfoMode)
                {
                    view.gameObject.SetActive(false);
                }
                else
                {
                    if (view != null)
                    {
                        // The slot is nulled so later loops skip it; selecting this job again
                        // finds no view to show.
                        Destroy(view.gameObject);
                        m_charViews[i] = null;
                    }
                }
            }
        }

        RunEquipItemsForNormal();

        if (m_setCharacterAfterMotion ==  eSET_CHARACTER_AFTER_MOTION.TRAINING)
        {
            PlayMotionForTraining();
        }
        else if (m_setCharacterAfterMotion ==  eSET_CHARACTER_AFTER_MOTION.REBIRTH)
        {
            PlayMotionForRebirth();
        }
        else if (m_setCharacterAfterMotion ==  eSET_CHARACTER_AFTER_MOTION.DEFENCE_TOWN)
        {
            PlayMotionForDefenceTown();
        }

        ResetCharRotation();
    }

    /// <summary>
    /// Like the helpers below, reaches the selected view by (int)m_nowSelectChar, so that slot must
    /// hold a live view.
    /// </summary>
    public void PlayMotionStateForSkill(List<int> skillUIds, System.Action<int> motionChangeListener = null)
    {
        m_charViews[(int)m_nowSelectChar].PlayMotionForSkill(skillUIds, motionChangeListener);
    }

    public void PlayMotionForTraining()
    {
        m_charViews[(int)m_nowSelectChar].PlayMotionForTraining();
    }

    public void StopMotionForTraining()
    {
        m_charViews[(int)m_nowSelectChar].StopMotionForTraining();
    }

	/// <summary>
	/// Reactivates the view before starting the motion, so this can be called while it is hidden.
	/// </summary>
	public void PlayMotionForRebirth()
    {
        m_charViews[(int)m_nowSelectChar].gameObject.SetActive(true);
		m_charViews[(int)m_nowSelectChar].PlayMotionForRebirth();
	}

    public void PlayDefenseSelectMotion()
    {
        m_charViews[(int)m_nowSelectChar].GoNextPlayMotionForDefenceTown();
    }

    public void PlayMotionForDefenceTown()
    {
        m_charViews[(int)m_nowSelectChar].gameObject.SetActive(true);
        m_charViews[(int)m_nowSelectChar].PlayMotionForDefenceTown();
    }

    public int GetNowPlayIndexForSkill()
    {
        return m_charViews[(int)m_nowSelectChar].m_nNowPlayIndexForSkill;
    }

    /// <summary>
    /// Passes the same drag delta to every live view; the bool test on a Unity object is false for
    /// destroyed ones.
    /// </summary>
    private void RotateCharacter( Vector2 delta )
    {
        for( int i = 0; i < m_charViews.Length; ++i )
        {
            CharView cv = m_charViews[i];
            if( cv )
            {
                cv.RotateCharacter( delta );
            }
        }
    }

    private void ResetCharRotation()
    {
        for( int i = 0; i < m_charViews.Length; ++i )
        {
            CharView cv = m_charViews[i];
            if( cv )
            {
                cv.ResetCharRotation();
            }
        }
    }
}
