/*
 * Implements a pickable treasure box. Awake caches its CharacterController and CAniMotionCtrl and
 * gives the controller the child Animation, and Start plays the IDLE motion. SetMotionType uses
 * the motion type's enum value as an index into m_motionDatas. Picking an idle box stores it in
 * TreasureBoxManager and moves the lobby character to it, naming ShowGetPopup. That method opens
 * the reward popup with m_entryInfo, which TreasureBoxManager fills in along with m_boxInfo.
 */
using UnityEngine;

[RequireComponent(typeof(CAniMotionCtrl))]
public class TreasureBox : PickableObject
{
    [HideInInspector]
    public CAniMotionCtrl m_aniCtrl;
    /// <summary>
    /// Indexed by the E_TRASURE_BOX_MOTION_TYPE value, so its order must follow the enum; a null
    /// entry just plays nothing.
    /// </summary>
    public MotionData[] m_motionDatas;

    public E_TRASURE_BOX_MOTION_TYPE m_nowMotionType;
    public MotionData m_nowMotionData;

    public DTTreasureBoxInfo m_boxInfo;
    public the_nine_messages_game_town.MapTreasureBoxEntry m_entryInfo;
    public CharacterController m_charCtrl;

    /// <summary>
    /// FX Data의 FX를 로딩 하도록 준비하는거..
    /// </summary>
    public void PreLoadFx()
    {
        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            MotionData md = m_motionDatas[i];
            for (int j = 0; j < md.m_effectData.Length; j++)
            {
                EffectData ed = md.m_effectData[j];

                if (ed == null)
                    continue;
            }
        }
    }

    void Awake()
    {
        m_charCtrl      = GetComponent<CharacterController>();
        m_aniCtrl = GetComponent<CAniMotionCtrl>();
        // Assigned here because Start calls PlayAnimation right after.
        m_aniCtrl.m_animation = gameObject.GetComponentInChildren<Animation>();
        PreLoadFx();
    }
    /// <summary>
    /// 이펙트 오브젝트 삭제
    /// </summary>
    public void DeleteFx()
    {
        for (int i = 0; i < m_motionDatas.Length; i++)
        {
            // Each MotionData and its m_effectData must be non-null here; only individual effect
            // entries are null-checked.
            MotionData md = m_motionDatas[i];
            for (int j = 0; j < md.m_effectData.Length; j++)
            {
                EffectData ed = md.m_effectData[j];
                if (ed == null)
                    continue;
                ed.DeleteFx(true, true);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        SetMotionType(E_TRASURE_BOX_MOTION_TYPE.IDLE);
    }

    public void SetMotionType(E_TRASURE_BOX_MOTION_TYPE type)
    {
        m_nowMotionType = type;
        switch (m_nowMotionType)
        {
            case E_TRASURE_BOX_MOTION_TYPE.IDLE:
                break;
            case E_TRASURE_BOX_MOTION_TYPE.OPEN_0:
                break;
            case E_TRASURE_BOX_MOTION_TYPE.OPEN_1:
                break;
        }
        // The enum value cast to int is the array index, so the array must be at least as long as
        // the largest type used.
        m_nowMotionData = m_motionDatas[(int)m_nowMotionType];
        if(m_nowMotionData != null)
            m_aniCtrl.PlayAnimation(m_nowMotionData, true);
    }
 
    protected override void OnPick()
    {
        // Only an idle box reacts; once an opening motion is set, further picks are ignored.
        if(m_nowMotionType != E_TRASURE_BOX_MOTION_TYPE.IDLE)
            return;

        TreasureBoxManager.GetClass().m_nowSelectTreasureBox = this;
        // The string matches the private ShowGetPopup below, which nothing in this class calls
        // directly.
        LobbySceneManager.GetClass().m_char.RunTargetMove(gameObject, "ShowGetPopup", 2.0f);
    }

    private void ShowGetPopup()
    {
        // The popup opens only when no other lobby sub-UI is showing.
        if (LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_SCENE_UI_SUB_TYPE.NONE)
            LobbySceneUIManager.GetClass().ShowTreasureBoxGetPopup(m_entryInfo);
    }

    void setGravity(int num)
    {
        // Only objects on the TREASURE_BOX layer are pulled down.
        if (gameObject.layer != (int)E_GAME_LAYER.TREASURE_BOX)
            return;
        
        if (m_charCtrl.enabled == false)
            return;

        // The zero move refreshes isGrounded before it is read. Then num acts as fall speed per
        // second: num 10 at deltaTime 0.02 moves the box down 0.2.
        m_charCtrl.Move(Vector3.zero);

        if (m_charCtrl.isGrounded == false)
        {
            float vec = -(num * Time.deltaTime);
            Vector3 gravity = new Vector3(0, vec, 0);
            m_charCtrl.Move(gravity);
        }
    }
}
