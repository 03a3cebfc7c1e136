/*
 * Shows the achievement quest tab and lets the player claim every ready reward in one go.
 * SetQuestList keeps quests that are not yet complete, have a table entry, and have no class limit
 * or one matching the selected character, then sorts them and binds them to the scrolling panel.
 * The get-all button starts a chain: RequestGetAll sends one completion request, RecvQuestComplete
 * applies its rewards, records the quest id in _getAllQuestList and calls RequestGetAll again. The
 * chain ends when no eligible quest is left, or when the server returns a failure.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementQuestUI : ChildUIBase
{
    private UIDraggablePanel2 _questListPanel = null;
    private CButton _btnGetAll = null;

    public override void Init()
    {
        _questListPanel = transform.FindChildComponent<UIDraggablePanel2>("quest_list/panel");
        _btnGetAll = transform.FindChildComponent<CButton>("btn_get_all");

        // The button only calls OnBtnGetAll, so all its work runs through the request chain below.
        _btnGetAll.m_btnFun = OnBtnGetAll;
    }

    public override void Show()
    {
        gameObject.SetActive(true);

        // The list is rebuilt on every Show, so quest state changed elsewhere is picked up.
        SetQuestList();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetQuestList()
    {
        QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

        // Old items are cleared before Init so a shorter list keeps no stale entries.
        _questListPanel.RemoveAll();

        //캐릭터로 클래스 체크해서 달성할수 있는 퀘스트만 리스트 셋팅

        the_nine_messages_game.PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();

        // A quest whose limit class is JOB_TYPE_NONE passes for any character. A quest limited to
        // another class, or with no table entry, is dropped.
        List<UserQuestData> questList = questManager.GetUserQuestList(the_nine_define.E_QUEST_TYPE.QUEST_TYPE_ACHIEVEMENT).FindAll(info =>
        {
            if (info.eState != the_nine_define.E_QUEST_STATE.QUEST_STATE_COMPLETE)
            {
                DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(info.nTid);

                if (questInfo != null)
                {
                    if (questInfo.m_eLimitClass == the_nine_define.E_CHAR_JOB_TYPE.JOB_TYPE_NONE || questInfo.m_eLimitClass == character.class_type)
                        return true;
                    else
                        return false;
                }
            }               

            return false;
        });

        questList.Sort(new QuestListComparerAchievement());

        if (questList.Count > 0)
        {
            // Each item gets SetQuestList as its callback, so an action on one item rebuilds the
            // whole list.
            _questListPanel.Init(questList.Count, (item, index) =>
            {
                AchievementQuestListItem questItem = item.Target.GetComponent<AchievementQuestListItem>();
                questItem.Init();
                questItem.SetQuestData(questList[index], SetQuestList);
            });

            // The button is enabled only if at least one listed quest is both reward-ready and
            // allowed in get-all.
            UserQuestData findData = questList.Find(quest => quest.EnableQuestReward() && quest.EnableGetAllReward());
            if(findData != null)
                _btnGetAll.SetActiveButton(true);
            else
                _btnGetAll.SetActiveButton(false);
        }
        else
        {
            _btnGetAll.SetActiveButton(false);
        }
    }

    private void OnBtnGetAll()
    {
        // The button is disabled at once so a second press cannot start a parallel chain.
        _btnGetAll.SetActiveButton(false);

        // The id list is cleared only here, so it gathers the ids of one chain.
        _getAllQuestList.Clear();

        //보상이 가능한 첫번째 퀘스트 완료 요청
        RequestGetAll();

        // The wait popup stays up across the whole chain. RequestGetAll hides it when nothing is
        // left, and RecvQuestComplete hides it on failure.
        SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Show();
    }

    /// <summary>
    /// Quest ids in the order the server confirmed them, passed to the summary popup.
    /// </summary>
    private List<int> _getAllQuestList = new List<int>();
    private void RequestGetAll()
    {
        //보상받을 퀘스트 있는지 다시 체크
        QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

        //캐릭터로 클래스 체크해서 달성할수 있는 퀘스트만 리스트 셋팅
        var character = MainGameManager.GetClass().GetSelectedCharacter();

        // The list is queried again because each completion updates quests and may accept a
        // follow-up quest.
        List<UserQuestData> questList = questManager.GetUserQuestList(the_nine_define.E_QUEST_TYPE.QUEST_TYPE_ACHIEVEMENT).FindAll(info =>
        {
            if (info.eState != the_nine_define.E_QUEST_STATE.QUEST_STATE_COMPLETE)
            {
                DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(info.nTid);

                if (questInfo != null)
                {
                    if (questInfo.m_eLimitClass == the_nine_define.E_CHAR_JOB_TYPE.JOB_TYPE_NONE || questInfo.m_eLimitClass == character.class_type)
                        return true;
                    else
                        return false;
                }
            }

            return false;
        });

        // Only the first match is sent, so only one request is in flight at a time.
        UserQuestData rewardData = questList.Find(quest => quest.EnableQuestReward() && quest.EnableGetAllReward());

        if (rewardData != null)
        {
            //퀘스트 완료
            DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(rewardData.nTid);
            Singleton<IFunNetworkManager>.Instance.RequestQuestCompleted(questInfo.m_eQuestType, rewardData.nTid, RecvQuestComplete);
        }
        else
        {
            // When no reward is left, the chain ends: the popup is closed, the list and money bar
            // are refreshed, and the collected ids are shown.
            if (SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse>())
                SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Hide();

            SetQuestList();
            LobbySubTopBarController.GetClass().UpdateMoney();

            var questUI = LobbySceneUIManager.GetClass().FindLobbySubUIObject<QuestUIController>();
            questUI.UpdateQuestNoti();
            questUI.ShowGetAllQuestRewardPopup(_getAllQuestList);
        }
    }

    private void RecvQuestComplete(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
            return;

        //서버로부터 받은 메시지를 처리.
        the_nine_messages_game_quest.ResQuestCompleted recv = reqIFun.m_objRecv as the_nine_messages_game_quest.ResQuestCompleted;
        Fun.FunDebug.Log("Received an echo message: {0}", recv.result);

        // Each reward part is applied only when present in the response.
        if (recv.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_SUCCESS)
        {
            the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;

            if (recv.money != null)
                MainGameManager.GetClass().UpdateMoneyList(recv.money);

            if (recv.reward.inven_consume != null)
                inven.AddConsumeItemList(recv.reward.inven_consume);

            if (recv.reward.inven_equip != null)
                inven.AcquireEquipItemList(recv.reward.inven_equip, true, true);

            if (recv.reward.inven_jewel != null)
                inven.AcquireJewelItemList(recv.reward.inven_jewel, true, true);

            if (recv.reward.ticket != null)
                MainGameManager.GetClass().UpdateTicketList(recv.reward.ticket);

            //퀘스트 다시 세팅해 주기
            DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(recv.quest.quest_tid);

            QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

            questManager.UpdateQuest(questInfo.m_eQuestType, recv.quest);

            // The quest is updated, then its type's count is cleared, and then any follow-up quest
            // is accepted, all under the completed quest's type.
            questManager.ClearQuestCount(questInfo.m_eQuestType);

            if (recv.connection_quest != null)
                questManager.QuestAccepted(questInfo.m_eQuestType, recv.connection_quest);

            //캐릭터 능력치 업당
            if (questInfo.m_eGoalType == the_nine_define.E_QUEST_GOAL_TYPE.QUEST_GOAL_MAX_FATIGUE 
                || questInfo.m_eGoalType == the_nine_define.E_QUEST_GOAL_TYPE.QUEST_GOAL_MAX_ABILITY_VALUE 
                || questInfo.m_eGoalType == the_nine_define.E_QUEST_GOAL_TYPE.QUEST_GOAL_MAX_LUCKY_VALUE)
            {
                // Only these three goal types change the character's maximum values, so only they
                // refresh the ability values.
                MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();
            }

            _getAllQuestList.Add(recv.quest.quest_tid);

            // Recursing here completes quests one by one. For example, three ready quests give
            // three requests, then one final call that finds none.
            RequestGetAll();
        }
        else
        {
            // On failure the chain stops and the summary popup is not shown. Ids already collected
            // stay until the next press clears them.
            if (SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse>())
                SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Hide();

            SetQuestList();
        }
    }
}
