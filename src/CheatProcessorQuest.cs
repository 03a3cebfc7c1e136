/// <summary>
/// Debug cheat for quest commands. The selected subcommand and the typed value go to the server in
/// one request. A successful reply that carries a quest is looked up in the quest table and pushed
/// into the quest manager, and then the quest UI is refreshed.
/// </summary>
public class CheatProcessorQuest : CheatProcessorBase
{
	public CheatProcessorQuest()
	{
		_cheatCommands = new System.Collections.Generic.List<string>() { "Quest Init", "Quest State", "Quest Accept", "Quest Count" };
	}

	public override void Request()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Quest(_param, RecvGmCommandQuest);
	}

	private void RecvGmCommandQuest(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		the_nine_messages_game_cheat.ResGMCommandQuestResult resGMCommandQuestResult = reqIFun.m_objRecv as the_nine_messages_game_cheat.ResGMCommandQuestResult;
		Fun.FunDebug.Log("Received an echo message: {0}", resGMCommandQuestResult.result);
		// The update runs only when the result is zero, the game manager exists and the reply
		// includes a quest. For replies without a quest, only the logged result shows the outcome.
		if (resGMCommandQuestResult.result == 0 && MainGameManager.GetClass() != null && resGMCommandQuestResult.quest != null)
		{
			DTQuestInfo dTQuestInfo = GameDataManager.GetClass().GetDTQuestInfo(resGMCommandQuestResult.quest.quest_tid);
			// A quest tid missing from the table is ignored.
			if (dTQuestInfo != null)
			{
				MainGameManager.GetClass().GetQuestManager().UpdateQuest(dTQuestInfo.m_eQuestType, resGMCommandQuestResult.quest);
				MainGameManager.GetClass().GetQuestManager().UpdateQuestStateUI();
			}
		}
	}

	public override string GetTipMsg()
	{
		return "특정 퀘스트 바로가기1.QuestInit\n> 0 입력 + Send  : 전체 퀘스트 초기화\n\n2.QuestAccept \n > questTid 입력 + send : 퀘스트 수락 \n\n3.QuestState \n> questTid + 1 입력: 수락 상태로 변경됨 \n\n에디터 껏다 켜야 적용 됨 \n\n퀘스트 스테이트 값 상태 \n 1 : 수락 상태 \n2 : 보상 받을수 있는 완료상태 \n3 : 완료 \n\n퀘스트 카운트 기능은 없음";
	}
}
