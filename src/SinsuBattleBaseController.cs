using UnityEngine;
using the_nine_define;
using the_nine_messages_game;

/// <summary>
/// Lobby screen of the soul stone battles. A soul stone slot's ready button opens the battle
/// ready popup for its stone, where a stage is chosen and, with enough tickets, the battle
/// entered. One instance is reachable through GetClass while it is alive.
/// </summary>
public class SinsuBattleBaseController : LobbyUIControllerBase
{
	static SinsuBattleBaseController s_instance = null;

	/// <summary>The slot list's actions, idle while the ready popup is open.</summary>
	public GameObject m_objAction;
	public GameObject m_popupReady;
	public UILabel m_lblReadyTitle;
	public UILabel m_lblTicket;
	/// <summary>Stage buttons of the ready popup; button i enters m_stageTids[i].</summary>
	public CButton[] m_btnStages;
	public int[] m_stageTids = new int[0];
	public CButton m_btnStart;
	public CButton m_btnReadyClose;

	E_SOULSTONE_TYPE m_readyType;
	int m_nSelectStage = 0;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.SINSU_BATTLE; }
	}

	public static SinsuBattleBaseController GetClass()
	{
		return s_instance;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public override void Init()
	{
		s_instance = this;

		if (m_btnStages != null)
		{
			for (int i = 0; i < m_btnStages.Length; ++i)
			{
				if (m_btnStages[i] == null)
					continue;

				int index = i;
				m_btnStages[i].m_btnFun = () => SelectStage(index);
			}
		}

		if (m_btnStart != null)
			m_btnStart.m_btnFun = OnBtnStart;

		if (m_btnReadyClose != null)
			m_btnReadyClose.m_btnFun = OnBtnReadyClose;

		if (m_popupReady != null)
			m_popupReady.SetActive(false);
	}

	public override void Show()
	{
		base.Show();

		ShowPopupSinsuBattleReady(false, m_readyType);
		ActiveAction(true);
	}

	public override void Hide()
	{
		base.Hide();

		if (m_popupReady != null)
			m_popupReady.SetActive(false);
	}

	/// <summary>
	/// Opens or closes the ready popup for the given soul stone; opening selects the first stage.
	/// </summary>
	public void ShowPopupSinsuBattleReady(bool bShow, E_SOULSTONE_TYPE type)
	{
		m_readyType = type;

		if (m_popupReady != null)
			m_popupReady.SetActive(bShow);

		if (bShow)
		{
			if (m_lblReadyTitle != null)
				m_lblReadyTitle.text = GameDataManager.GetClass().GetEnumText(type);

			SelectStage(0);
		}
	}

	/// <summary>
	/// Turns the slot list's actions on or off.
	/// </summary>
	public void ActiveAction(bool bActive)
	{
		if (m_objAction != null)
			m_objAction.SetActive(bActive);
	}

	void OnBtnReadyClose()
	{
		ShowPopupSinsuBattleReady(false, m_readyType);
		ActiveAction(true);
	}

	DTWeaponBlessingStageInfo GetSelectStage()
	{
		if (m_nSelectStage < 0 || m_nSelectStage >= m_stageTids.Length)
			return null;

		return GameDataManager.GetClass().GetDTWeaponBlessingStageInfo(m_stageTids[m_nSelectStage]);
	}

	/// <summary>
	/// Marks the chosen stage and shows its ticket cost against the tickets held.
	/// </summary>
	void SelectStage(int index)
	{
		m_nSelectStage = index;

		if (m_btnStages != null)
		{
			for (int i = 0; i < m_btnStages.Length; ++i)
			{
				if (m_btnStages[i] != null)
					m_btnStages[i].SetCheck(i == index);
			}
		}

		DTWeaponBlessingStageInfo stage = GetSelectStage();
		bool bEnough = false;

		if (stage != null)
		{
			int have = MainGameManager.GetClass().GetTicketCount(stage.m_ticketType);
			bEnough = have >= stage._nTicketCount;

			if (m_lblTicket != null)
				m_lblTicket.text = string.Format("{0}/{1}", have, stage._nTicketCount);
		}
		else if (m_lblTicket != null)
		{
			m_lblTicket.text = string.Empty;
		}

		if (m_btnStart != null)
			m_btnStart.SetActiveButton(bEnough);
	}

	/// <summary>
	/// Enters the chosen stage's battle for the popup's soul stone. A stone not yet owned makes
	/// this its first battle, which the battle shows with its own effect.
	/// </summary>
	void OnBtnStart()
	{
		DTWeaponBlessingStageInfo stage = GetSelectStage();
		if (stage == null)
			return;

		if (MainGameManager.GetClass().GetTicketCount(stage.m_ticketType) < stage._nTicketCount)
			return;

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		the_nine_messages_game_account.PbufSoulStone soulStone = character.GetSoulStone(m_readyType);

		MainGameManager.GetClass().m_nowSoulStoneType = m_readyType;
		MainGameManager.GetClass().m_nNowSelectSinsuBattleStageTid = stage._nTid;
		MainGameManager.GetClass().m_bNewCheckSinsuBattle = soulStone == null || soulStone.level == 0;

		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.BATTLE_SINSU_BATTLE, "BattleSceneBase");
	}
}
