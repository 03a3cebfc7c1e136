using UnityEngine;
using the_nine_messages_game_item;

/// <summary>
/// Battle screen parts of the raid modes: the raid info shown during the fight and the reward of
/// a cleared raid.
/// </summary>
public class RaidBattleUIController : MonoBehaviour
{
	// 전투 중 표시 UI
	public GameObject m_objBattleUI;

	// 보상
	public GameObject m_objReward;
	public ItemIcon m_rewardIcon;

	// The result: the raid is over, won or lost (and the soul stone won's reward); its ok button goes back to town.
	public GameObject m_objResult;
	public UILabel m_lblResult;
	public UILabel m_lblReward;
	public CButton m_btnResultOk;

	public void BattleUIShowHide(bool bShow)
	{
		if (m_objBattleUI != null)
		{
			m_objBattleUI.SetActive(bShow);
		}
	}

	/// <summary>
	/// The raid's result, won or lost, until its ok button takes the player back to town.
	/// </summary>
	public void ShowResult()
	{
		if (m_objResult != null)
		{
			m_objResult.SetActive(true);
		}

		bool bWin = BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.WIN;

		if (m_lblResult != null)
		{
			m_lblResult.text = GameDataManager.GetClass().GetEnumText(bWin ? the_nine_define.E_PVP_RESULT.WIN : the_nine_define.E_PVP_RESULT.LOSE);
		}

		// A won soul stone battle's reward: the blessing exp its stone gained since the stone kept before the win.
		if (m_lblReward != null)
		{
			m_lblReward.text = string.Empty;
			if (bWin && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.SINSU_RAID)
			{
				the_nine_messages_game_account.PbufSoulStone before = MainGameManager.GetClass().m_beforeSoulStone;
				the_nine_messages_game_account.PbufSoulStone stone = MainGameManager.GetClass().GetSelectedCharacter().GetSoulStone(MainGameManager.GetClass().m_nowSoulStoneType);
				m_lblReward.text = string.Format("{0} Lv {1} EXP +{2}", GameDataManager.GetClass().GetEnumText(stone.type), stone.level, stone.exp - (before != null ? before.exp : 0));
			}
		}

		if (m_btnResultOk != null)
		{
			m_btnResultOk.m_btnFun = OnBtnResultOk;
		}

		Debug.Log("RaidBattleUIController: the raid is " + (bWin ? "won" : "lost"));
	}

	void OnBtnResultOk()
	{
		if (m_objResult != null)
		{
			m_objResult.SetActive(false);
		}

		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
	}

	/// <summary>
	/// The jewel a cleared raid gives; nothing is shown for no reward.
	/// </summary>
	public void SetStageReward(PbufJewelItem reward)
	{
		if (reward == null)
		{
			if (m_objReward != null)
				m_objReward.SetActive(false);
			return;
		}

		if (m_objReward != null)
		{
			m_objReward.SetActive(true);
		}

		if (m_rewardIcon != null)
		{
			m_rewardIcon.SetIcon(the_nine_define.E_CATEGORY_TYPE.EQUIP_JEWEL, reward.tid, 1, reward);
		}

		Debug.Log("RaidBattleUIController: reward " + GeneralItemInfoPopup.GetItemName(the_nine_define.E_CATEGORY_TYPE.EQUIP_JEWEL, reward.tid));
	}
}
