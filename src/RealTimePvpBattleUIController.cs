using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_account;
using the_nine_messages_game_sync_pvp;

/// <summary>
/// Battle screen of real-time PvP: the fighters' bars and the result popup (the result, the
/// player's record and the reward; its ok button goes back to the real-time PvP lobby).
/// </summary>
public class RealTimePvpBattleUIController : MonoBehaviour
{
	public PvpBattleUI m_battleUI;

	// 결과 팝업
	public GameObject m_resultPopup;
	public UILabel m_lblResult;
	public UILabel m_lblRecord;
	public UILabel m_lblReward;
	public CButton m_btnResultOk;

	/// <summary>
	/// The end of the match the server told (strWinUid empty: a draw): both fighters' results, the
	/// end on the field as a time-out's (the winner stands, the loser falls), then the popup.
	/// </summary>
	public void ShowResult(string strWinUid, PbufSyncPVPRank rank, List<PbufMoney> rewards)
	{
		RealTimeBattleManager battle = RealTimeBattleManager.GetClass();
		E_PVP_RESULT result = E_PVP_RESULT.DRAW;
		if (string.IsNullOrEmpty(strWinUid) == false)
			result = battle.GetBattleUserInfo(strWinUid) == battle.m_battleUserInfoMine ? E_PVP_RESULT.WIN : E_PVP_RESULT.LOSE;

		battle.m_battleUserInfoMine.m_pvpResult = result;
		battle.m_battleUserInfoEnemy.m_pvpResult = result == E_PVP_RESULT.DRAW ? E_PVP_RESULT.DRAW : (result == E_PVP_RESULT.WIN ? E_PVP_RESULT.LOSE : E_PVP_RESULT.WIN);

		if (result == E_PVP_RESULT.WIN)
		{
			BattleAreaManager.GetClass().GetNowMonsterWaveController().RunGameWin(2.2f);
			battle.m_battleUserInfoEnemy.m_charCtrl.SetMotionState(E_CHAR_MOTION_STATE.DIE, true, true);
		}
		else
		{
			battle.m_battleUserInfoMine.m_charCtrl.SetMotionState(E_CHAR_MOTION_STATE.DIE, true, true);
			if (result == E_PVP_RESULT.DRAW)
				battle.m_battleUserInfoEnemy.m_charCtrl.SetMotionState(E_CHAR_MOTION_STATE.DIE, true, true);
			BattleSceneManager.GetClass().SetBattleState(result == E_PVP_RESULT.DRAW ? E_BATTLE_STATE.DRAW : E_BATTLE_STATE.DIE);
		}
		BattleSceneUIManager.GetClass().ShowBaseUI(false);

		m_lblResult.text = GameDataManager.GetClass().GetText(result == E_PVP_RESULT.WIN ? 30000823 : (result == E_PVP_RESULT.LOSE ? 29060 : 30000824));
		m_lblRecord.text = rank == null ? string.Empty : string.Format(GameDataManager.GetClass().GetStaticText(30000825), rank.win_count, rank.lose_count, rank.rank);

		string strReward = string.Empty;
		for (int i = 0; i < rewards.Count; i++)
		{
			DTMoneyInfo info = GameDataManager.GetClass().GetDTMoneyInfoByType(rewards[i].type);
			strReward += (i > 0 ? "  " : string.Empty) + (info != null ? info.GetName() : rewards[i].type.ToString()) + " " + UtilityEx.SetCountComma(rewards[i].count);
		}
		m_lblReward.text = strReward;

		m_btnResultOk.m_btnFun = OnBtnResultOk;
		m_resultPopup.SetActive(true);

		Debug.Log("RealTimePvpBattleUIController: " + result + " | " + m_lblRecord.text + " | " + m_lblReward.text);
	}

	/// <summary>
	/// Back to the real-time PvP lobby, which counts the result.
	/// </summary>
	public void OnBtnResultOk()
	{
		m_resultPopup.SetActive(false);
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1, "PvpRealTimeLobby");
	}
}
