/*
 * Drives the retry popup that appears when the player's character falls in battle. Init finds the
 * child widgets and wires the buttons. Show reads the current battle mode to choose a content
 * type, currency and cost, and decides whether the player can pay to revive. OK either requests a
 * revival or offers the shop. Cancel ends the battle in the way that mode needs, and the server
 * replies lead back to town. Show stores _contentType and _bEnoughMoney for OnBtnOk to read later,
 * so Init and Show must run before the OK button is used.
 */
using Fun;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_async_pvp;
using the_nine_messages_game_friend;
using the_nine_messages_game_town;
using the_nine_messages_result;
using UnityEngine;

public class PopupStageModeRetry : MonoBehaviour
{
	private CButton _btnOk;

	private CButton _btnCancel;

	/// <summary>
	/// Set only by Show and read by OnBtnOk. If the battle mode matches none of Show's branches,
	/// the value left by the previous Show stays.
	/// </summary>
	private bool _bEnoughMoney;

	public UILabel _labelTitle;

	/// <summary>
	/// Content type sent with the revival request. Show sets it from the battle mode.
	/// </summary>
	private E_CONTENT_TYPE _contentType;

	private UILabel _labelRetryMsg;

	public UILabel _labelHaveMoneyNum;

	private CButton _btnGoSkill;

	private CButton _btnGoSKillBook;

	private CButton _btnGoInven;

	private CButton _btnGoJewel;

	private CButton _btnGoShop;

	private UILabel _lblWorldRank;

	private UILabel _lblWorldDamage;

	private GameObject _objNormalUI;

	private GameObject _objWorldRaidUI;

	/// <summary>
	/// Looks up every widget by its child path under this object, so each path must exist.
	/// FindChild returns null for a missing child, and the chained GetComponent or gameObject call
	/// would then throw. Must run before Show or any button use, because the fields start out null.
	/// </summary>
	public void Init()
	{
		_btnOk = base.transform.FindChild("btn_ok").GetComponent<CButton>();
		_btnCancel = base.transform.FindChild("btn_cancel").GetComponent<CButton>();
		_btnOk.m_btnFun = OnBtnOk;
		_btnCancel.m_btnFun = OnBtnCancel;
		_labelTitle = base.transform.FindChild("label_title").GetComponent<UILabel>();
		_labelRetryMsg = base.transform.FindChild("label_retry_msg").GetComponent<UILabel>();
		_labelHaveMoneyNum = base.transform.FindChild("label_have_money_num").GetComponent<UILabel>();
		_objNormalUI = base.transform.FindChild("Normal").gameObject;
		_objWorldRaidUI = base.transform.FindChild("World").gameObject;
		_lblWorldRank = base.transform.FindChild("World/Rank/lbl_rank").GetComponent<UILabel>();
		_lblWorldDamage = base.transform.FindChild("World/Total_Dmg/lbl_damage").GetComponent<UILabel>();
		_btnGoSkill = base.transform.FindChild("Normal/btn_Skill").GetComponent<CButton>();
		_btnGoSkill.m_btnFun = OnLobbySkill;
		_btnGoSKillBook = base.transform.FindChild("Normal/btn_Skilbook").GetComponent<CButton>();
		_btnGoSKillBook.m_btnFun = OnLobbySkillBook;
		_btnGoJewel = base.transform.FindChild("Normal/btn_JewelItem").GetComponent<CButton>();
		_btnGoJewel.m_btnFun = OnLobbyJewel;
		_btnGoInven = base.transform.FindChild("Normal/btn_EquipItem").GetComponent<CButton>();
		_btnGoInven.m_btnFun = OnLobbyInven;
		_btnGoShop = base.transform.FindChild("Normal/btn_shop").GetComponent<CButton>();
		_btnGoShop.m_btnFun = OnLobbyShop;
	}

	/// <summary>
	/// Loads the three atlases each time the popup becomes active. OnDisable unloads the same
	/// three, so loads and unloads pair up per activation.
	/// </summary>
	private void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.LobbyAllMenu, false);
	}

	private void OnDisable()
	{
		// Skips unloading when the atlas manager instance is null.
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.LobbyAllMenu);
		}
	}

	/// <summary>
	/// Each of the five lobby shortcut handlers follows the same steps after the player confirms.
	/// In open field it sends a leave request, and in every other mode it enters the character's
	/// town. It then records which lobby panel to start on. If the player answers no, nothing
	/// changes.
	/// </summary>
	private void OnLobbySkill()
	{
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		popup.Show(delegate(bool b)
		{
			if (b)
			{
				if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
				{
					Singleton<IFunNetworkManager>.Instance.SendLeaveOpenField();
				}
				else
				{
					Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
				}
				// Stored on the game manager, because this popup goes away with the battle scene.
				MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.SKILL;
			}
		}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29841), string.Empty);
	}

	/// <summary>
	/// Same flow as OnLobbySkill, but the lobby starts on the skill book panel.
	/// </summary>
	private void OnLobbySkillBook()
	{
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		popup.Show(delegate(bool b)
		{
			if (b)
			{
				if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
				{
					Singleton<IFunNetworkManager>.Instance.SendLeaveOpenField();
				}
				else
				{
					Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
				}
				MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.SKILLBOOK;
			}
		}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29841), string.Empty);
	}

	/// <summary>
	/// Same flow, but the lobby starts on the equipment inventory.
	/// </summary>
	private void OnLobbyInven()
	{
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		popup.Show(delegate(bool b)
		{
			if (b)
			{
				if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
				{
					Singleton<IFunNetworkManager>.Instance.SendLeaveOpenField();
				}
				else
				{
					Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
				}
				MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.INVEN;
			}
		}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29841), string.Empty);
	}

	/// <summary>
	/// Same flow, but the lobby starts on the jewel item inventory.
	/// </summary>
	private void OnLobbyJewel()
	{
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		popup.Show(delegate(bool b)
		{
			if (b)
			{
				if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
				{
					Singleton<IFunNetworkManager>.Instance.SendLeaveOpenField();
				}
				else
				{
					Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
				}
				MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.JEWEL_ITEM_INVEN;
			}
		}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29841), string.Empty);
	}

	/// <summary>
	/// Same flow, but the lobby starts on the shop.
	/// </summary>
	private void OnLobbyShop()
	{
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		popup.Show(delegate(bool b)
		{
			if (b)
			{
				if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
				{
					Singleton<IFunNetworkManager>.Instance.SendLeaveOpenField();
				}
				else
				{
					Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
				}
				MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.SHOP;
			}
		}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29841), string.Empty);
	}

	/// <summary>
	/// Fills in the labels only when the popup is inactive. Calling it while the popup is already
	/// visible does nothing.
	/// </summary>
	public void Show()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
			_labelTitle.text = GameDataManager.GetClass().GetText(29060);
			_labelRetryMsg.text = GameDataManager.GetClass().GetText(29007);
			PbufCharacter selectedCharacter = MainGameManager.GetClass().GetSelectedCharacter();
			// Revival counts come from the game manager. PvP keeps its own counter, separate from
			// the stage and raid counter.
			int battleRevivalCount = MainGameManager.GetClass().GetBattleRevivalCount();
			int challengePvpRevivalCount = MainGameManager.GetClass().GetChallengePvpRevivalCount();
			int challenge_win_count = selectedCharacter.challenge_win_count;
			// All three values stay 0 for modes without a branch (the event defense modes), so the
			// label then shows "0 / 0".
			int nMoney = 0;
			int nCost = 0;
			int value = 0;
			// NORMAL, the zero value of the battle mode enum, is handled as the stage mode here and in
			// OnBtnCancel.
			if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.NORMAL)
			{
				_objNormalUI.SetActive(true);
				_objWorldRaidUI.SetActive(false);
				_contentType = E_CONTENT_TYPE.STAGE;
				nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_stageModeRetryMoneyType);
				nCost = GameDataManager.GetClass().m_dtFixValue.nStageModeRetryCost;
				// Stage retry cost grows with each revival. The player needs (count + 1) × cost,
				// and the label shows money minus what earlier revivals used. Example: cost 100,
				// count 2, money 350. The check is 350 ≥ 300, so it is enough, and the label reads
				// "150 / 100".
				_bEnoughMoney = nMoney >= (battleRevivalCount + 1) * nCost;
				value = Mathf.Max(0, nMoney - battleRevivalCount * nCost);
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
			{
				_objNormalUI.SetActive(true);
				_objWorldRaidUI.SetActive(false);
				_contentType = E_CONTENT_TYPE.FRIEND_RAID;
				// Friend raid uses the same scaling as stages, but with its own currency type and
				// cost.
				nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_friendRaidModeRivivalMoneyType);
				nCost = GameDataManager.GetClass().m_dtFixValue.nFriendRaidModeRivivalCost;
				_bEnoughMoney = nMoney >= (battleRevivalCount + 1) * nCost;
				value = Mathf.Max(0, nMoney - battleRevivalCount * nCost);
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
			{
				_objNormalUI.SetActive(true);
				_objWorldRaidUI.SetActive(false);
				// Resets the player's PvP HP bar to full before offering the retry.
				BattleSceneUIManager.GetClass().m_challengePvpBattleUIController.m_challengePvpBattleUI.bar_myHp.fillAmount = 1f;
				_contentType = E_CONTENT_TYPE.CHALLENGE_PVP;
				nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_stageModeRetryMoneyType);
				int nChallengeWinRetryCalculation = GameDataManager.GetClass().m_dtFixValue.nChallengeWinRetryCalculation;
				// PvP base cost rises with the win streak. Example: 5 wins and a factor of 20 give
				// (5 + 10) × 20 = 300. After one earlier PvP revival the player needs 600, and the
				// label shows money − 300.
				nCost = (challenge_win_count + 10) * nChallengeWinRetryCalculation;
				_bEnoughMoney = nMoney >= (challengePvpRevivalCount + 1) * nCost;
				value = Mathf.Max(0, nMoney - challengePvpRevivalCount * nCost);
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
			{
				_objNormalUI.SetActive(true);
				_objWorldRaidUI.SetActive(false);
				_contentType = E_CONTENT_TYPE.OPEN_FIELD;
				nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nOpenFieldCostMoneyType);
				nCost = GameDataManager.GetClass().m_dtFixValue.nOpenFieldCostMoneyValue;
				// Open field, defense stage and world raid charge a flat cost that ignores the
				// revival count. Mathf.Max only clamps a negative balance to 0.
				_bEnoughMoney = nMoney >= nCost;
				value = Mathf.Max(0, nMoney);
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
			{
				_objNormalUI.SetActive(true);
				_objWorldRaidUI.SetActive(false);
				_contentType = E_CONTENT_TYPE.DEFENSE_STAGE;
				nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nDefenseStageCostMoneyType);
				nCost = GameDataManager.GetClass().m_dtFixValue.nDefenseStageCostMoneyValue;
				_bEnoughMoney = nMoney >= nCost;
				value = Mathf.Max(0, nMoney);
			}
			else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
			{
				// World raid swaps in its own panel of rank and damage labels. Those labels are
				// filled by MyWorldRaidInfo, not by Show.
				_objNormalUI.SetActive(false);
				_objWorldRaidUI.SetActive(true);
				_contentType = E_CONTENT_TYPE.WORLD_RAID;
				nMoney = MainGameManager.GetClass().GetMoney(GameDataManager.GetClass().m_dtFixValue.m_nWorldRaidRetryMoneyType);
				nCost = GameDataManager.GetClass().m_dtFixValue.nWorldRaidRetryValue;
				_bEnoughMoney = nMoney >= nCost;
				value = Mathf.Max(0, nMoney);
			}
			if (_bEnoughMoney)
			{
				_labelHaveMoneyNum.text = $"{UtilityEx.SetCountComma(value)} / {UtilityEx.SetCountComma(nCost)}";
			}
			else
			{
				// When money is short, the NGUI color tags [FF0000]…[-] turn the held amount red.
				_labelHaveMoneyNum.text = $"[FF0000]{UtilityEx.SetCountComma(value)}[-] / {UtilityEx.SetCountComma(nCost)}";
			}
		}
	}

	/// <summary>
	/// Scans the world raid rank list for the entry whose nickname equals the selected character's
	/// name. If several entries match, the last one wins. With no match, rank and damage stay 0 and
	/// both labels show "-". Show does not call this method, so the caller must.
	/// </summary>
	public void MyWorldRaidInfo()
	{
		PbufCharacter selectedCharacter = MainGameManager.GetClass().GetSelectedCharacter();
		int nRank = 0;
		long lTotalDamage = 0L;
		for (int i = 0; i < MainGameManager.GetClass().m_nNowMyWorldRaidRankList.Count; i++)
		{
			if (MainGameManager.GetClass().m_nNowMyWorldRaidRankList[i].nickname == selectedCharacter.name)
			{
				nRank = MainGameManager.GetClass().m_nNowMyWorldRaidRankList[i].rank;
				lTotalDamage = MainGameManager.GetClass().m_nNowMyWorldRaidRankList[i].total_damage;
			}
		}
		// A rank or damage of 0 is treated as no entry and shown as "-".
		if (nRank != 0)
		{
			_lblWorldRank.text = UtilityEx.SetCountComma(nRank);
		}
		else
		{
			_lblWorldRank.text = "-";
		}
		if (lTotalDamage != 0L)
		{
			_lblWorldDamage.text = UtilityEx.SetCountComma(lTotalDamage);
		}
		else
		{
			_lblWorldDamage.text = "-";
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Relies on _bEnoughMoney from the last Show. When it is true, this sends the revival request
	/// and RecvRevival handles the reply. When it is false, this asks the player whether to open
	/// the gear goods shop. After a purchase it calls Show again. If no confirmation popup is
	/// available, the press does nothing.
	/// </summary>
	public void OnBtnOk()
	{
		if (_bEnoughMoney)
		{
			Singleton<IFunNetworkManager>.Instance.ReqRevival(_contentType, RecvRevival);
			return;
		}
		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		if (popup != null)
		{
			popup.Show(delegate(bool b)
			{
				if (b)
				{
					SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.GOODS_GEAR, delegate(bool bBuyItem)
					{
						if (bBuyItem)
						{
							Show();
						}
					});
				}
			}, GameDataManager.GetClass().GetText(29004), $"{GameDataManager.GetClass().GetText(10010)}{GameDataManager.GetClass().GetStaticText(30000944)}", string.Empty);
		}
	}

	/// <summary>
	/// Ends the battle according to the mode. Stage, friend raid and defense report a failed clear,
	/// and their replies route to town. PvP reports a loss along with the PvP revival count. Open
	/// field leaves. World raid stops attacking and then leaves. The event defense modes resolve
	/// locally as a death with no request.
	/// </summary>
	public void OnBtnCancel()
	{
		if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.NORMAL)
		{
			// Reports a failed clear with 0 as the second argument. Tutorial skipping happens at
			// once, without waiting for the reply.
			Singleton<IFunNetworkManager>.Instance.RequestClearStage(false, 0, RecvClearStageFail);
			Singleton<TutorialManager>.Instance.SkipTutorial();
		}
		else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.FRIEND_RAID)
		{
			Singleton<IFunNetworkManager>.Instance.ReqClearPartyRaidStage(false, RecvClearFriendRaidStageFail);
		}
		else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.PVP)
		{
			// Hides the retry popup before sending the loss, because RecvEndAsyncPVP does not hide
			// it.
			BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(false);
			Singleton<IFunNetworkManager>.Instance.RequestEndAsyncPVP(E_PVP_RESULT.LOSE, MainGameManager.GetClass().GetChallengePvpRevivalCount(), RecvEndAsyncPVP);
		}
		else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD)
		{
			Singleton<IFunNetworkManager>.Instance.SendLeaveOpenField();
		}
		else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.DEFENSE_STAGE)
		{
			Singleton<IFunNetworkManager>.Instance.RequestClearDefenseStage(false, RecvDefneseStageFail);
		}
		else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
		{
			BattleSceneManager.GetClass().SendAttackWorldBoss(false);
			Singleton<IFunNetworkManager>.Instance.RequestLeaveWorldBoss();
		}
		else if (BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_DEFENSE ||
			BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.EVENT_BATTLE_MOVING_DEFENSE)
		{
			BattleSceneUIManager.GetClass().m_eventDefenseUI.ResultState(E_BATTLE_STATE.DIE, 0.0f);
		}
		// Runs for every mode, including modes without a branch. It marks the current character
		// for destruction right away, without waiting for any server reply.
		if (CharacterManager.GetClass() != null)
		{
			CharacterManager.GetClass().m_NowSelectChar.SetDestory(true);
		}
	}

	/// <summary>
	/// Acts only on a non-null SUCCESS reply. It hides the popup, takes the money total from the
	/// server, revives the current character, and clears the blood overlay. On any other result the
	/// popup stays open, and the player can press again.
	/// </summary>
	private void RecvRevival(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResRevival resRevival = reqIFun.m_objRecv as ResRevival;
			FunDebug.Log("Received an ResRevival message: {0}", resRevival.result);
			if (resRevival.result == E_PROTO_RESULT.SUCCESS)
			{
				base.gameObject.SetActive(false);
				// The server's money value replaces the local one, so the cost is not subtracted
				// on the client.
				MainGameManager.GetClass().UpdateMoney(resRevival.money);
				Character nowSelectChar = CharacterManager.GetClass().m_NowSelectChar;
				nowSelectChar.RunRevival();
				BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(false);
				BattleSceneUIManager.GetClass().SetBloodEffect(false);
			}
		}
	}

	/// <summary>
	/// Both outcomes send the player to town. Success also resets the battle revival count, so the
	/// next stage retry starts again at the base cost, and it resets the lobby start state through
	/// GoLobby.
	/// </summary>
	private void RecvClearStageFail(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResClearStage resClearStage = reqIFun.m_objRecv as ResClearStage;
			FunDebug.Log("Received an RecvClearStageFail message: {0}", resClearStage.result);
			if (resClearStage.result == E_PROTO_RESULT.SUCCESS)
			{
				MainGameManager.GetClass().ClearBattleRevivalCount();
				BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(false);
				GoLobby();
			}
			else
			{
				// On failure the count and the lobby sub type are left as they are, and only the
				// town entry is sent.
				FunDebug.Log("Fail Stage Clear Request!!" + resClearStage.result);
				Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
			}
		}
	}

	/// <summary>
	/// Same pattern as RecvClearStageFail for the friend raid clear reply.
	/// </summary>
	private void RecvClearFriendRaidStageFail(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResClearPartyRaidStage resClearPartyRaidStage = reqIFun.m_objRecv as ResClearPartyRaidStage;
			FunDebug.Log("Received an ResClearPartyRaidStage message: {0}", resClearPartyRaidStage.result);
			if (resClearPartyRaidStage.result == E_PROTO_RESULT.SUCCESS)
			{
				MainGameManager.GetClass().ClearBattleRevivalCount();
				BattleSceneUIManager.GetClass().ShowPopupStageModeRetry(false);
				GoLobby();
			}
			else
			{
				FunDebug.Log("Fail Friend Raid Stage Clear Request!!" + resClearPartyRaidStage.result);
				Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
			}
		}
	}

	/// <summary>
	/// Only a SUCCESS reply does anything here. It hides the popup and goes to the lobby without
	/// resetting the battle revival count.
	/// </summary>
	private void RecvDefneseStageFail(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResClearDefenseStage resClearDefenseStage = reqIFun.m_objRecv as ResClearDefenseStage;
			FunDebug.Log("Received an resClearDefenseStage message: {0}", resClearDefenseStage.result);
			if (resClearDefenseStage.result == E_PROTO_RESULT.SUCCESS)
			{
				base.gameObject.SetActive(false);
				GoLobby();
			}
		}
	}

	/// <summary>
	/// On success it copies the server's win count and total reward into the cached character. The
	/// new win count feeds the next PvP retry cost in Show.
	/// </summary>
	private void RecvEndAsyncPVP(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResEndAsyncPVP resEndAsyncPVP = reqIFun.m_objRecv as ResEndAsyncPVP;
			if (resEndAsyncPVP.result == E_PROTO_RESULT.SUCCESS)
			{
				PbufCharacter selectedCharacter = MainGameManager.GetClass().GetSelectedCharacter();
				selectedCharacter.challenge_win_count = resEndAsyncPVP.win_count;
				selectedCharacter.challenge_win_reward = resEndAsyncPVP.total_reward;
				GoLobby();
			}
		}
	}

	/// <summary>
	/// Resets the stage lobby marker to -1 and the lobby sub type to BASE, so the lobby opens on
	/// its base screen. It then sends the request to enter the selected character's town.
	/// </summary>
	private void GoLobby()
	{
		MainGameManager.GetClass().m_nLobbyStartSubTypeForStageTid = -1;
		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
		MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
	}
}
