using UnityEngine;
using System.Collections.Generic;
using WellFired;

/// <summary>
/// Scene-wide singleton of the battle screen: party HP gauges, combo and skill name, joypad, boss
/// bars and boss entrance, the mode panels, talk and result popups. GetClass is null before Awake
/// and after OnDestroy.
/// </summary>
public class BattleSceneUIManager : MonoBehaviour
{
	static BattleSceneUIManager s_instance = null;

	// 기본 UI (조이패드, 파티 정보 등 전투 중에만 보이는 것)
	public GameObject m_objBaseUI;

	// 파티 슬롯별 정보 (0: 내 캐릭터)
	public List<BattleCharcterUI> m_listBattleCharInfoUi = new List<BattleCharcterUI>();

	public JoyPadEx m_joyPad;
	public GameObject m_objAutoOn;

	public ComboViewer m_comboViewer;
	public SkillNameViewer m_skillNameViewr;
	public WaveAlarmManager m_waveAlarmManager;

	// 보스 HP (BossHpInfo.E_HP_TYPE 순서)
	public GameObject[] m_objBossHpInfos;
	public GauageCtrl[] m_bossHpGauages;
	public UILabel[] m_lblBossNames;

	// 화면 효과
	public GameObject m_objBloodEffect;
	public GameObject m_objSinsuFirstGetFx;

	// 팝업
	public PopupEventText m_popupEventText;
	public PopupStageClear m_popupStageClear;
	public PopupStageModeRetry m_popupStageModeRetry;
	public PopupDefenseResult m_defenseResult;

	// 퀘스트 대화
	public GameObject m_objQuestTalk;
	public UILabel m_lblQuestTalkTitle;
	public UILabel m_lblQuestTalkTarget;
	public CButton m_btnQuestTalkNext;

	// 모드별 UI
	public GauageCtrl m_defenseTargetGauageCtrl;
	public EventDefenseUI m_eventDefenseUI;
	public RaidBattleUIController m_raidBattleUIController;
	public RealTimePvpBattleUIController m_realTimePvpBattleUIController;
	public ChallengePvpBattleUIController m_challengePvpBattleUIController;
	public OpenFieldUI m_openFieldUI;
	public OpenFieldQuestNavigationUI m_openFieldQuestNavigationUI;

	// A popup is open: battle input, AI and cooldowns wait.
	public bool m_bRunPopup = false;

	GameObject m_objBossAppearDirection;
	System.Action m_funcQuestTalkEnd;

	public static BattleSceneUIManager GetClass()
	{
		return s_instance;
	}

	/// <summary>
	/// The retry popup finds its parts once and starts hidden (its Show works on a hidden popup);
	/// the quest talk's next button closes the talk.
	/// </summary>
	void Awake()
	{
		s_instance = this;

		if (m_popupStageModeRetry != null)
		{
			m_popupStageModeRetry.Init();
			m_popupStageModeRetry.Hide();
		}

		if (m_btnQuestTalkNext != null)
		{
			m_btnQuestTalkNext.m_btnFun = OnBtnQuestTalkNext;
		}
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	#region Popup state
	public void SetRunPopup(bool bRun)
	{
		m_bRunPopup = bRun;
	}

	/// <summary>
	/// The back key in battle: the battle pauses and asks whether to give up. Giving up ends the
	/// fight the way the retry popup's cancel does; otherwise the battle resumes.
	/// </summary>
	public void BattleBackAction()
	{
		if (m_bRunPopup)
		{
			return;
		}

		if (BattleSceneManager.GetClass() == null || BattleSceneManager.GetClass().m_battleState != E_BATTLE_STATE.PLAY)
		{
			return;
		}

		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		if (popup == null)
		{
			return;
		}

		BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PAUSE);
		SetRunPopup(true);

		popup.Show(delegate (bool bGiveUp)
		{
			SetRunPopup(false);

			if (BattleSceneManager.GetClass() == null)
			{
				return;
			}

			BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);

			if (bGiveUp && m_popupStageModeRetry != null)
			{
				m_popupStageModeRetry.OnBtnCancel();
			}
		}, GameDataManager.GetClass().GetText(30000980), GameDataManager.GetClass().GetText(30000981), string.Empty);
	}
	#endregion

	#region Base UI
	public void ShowBaseUI(bool bShow)
	{
		if (m_objBaseUI != null)
		{
			m_objBaseUI.SetActive(bShow);
		}

		if (m_joyPad != null)
		{
			m_joyPad.gameObject.SetActive(bShow);
		}
	}

	public void SetCharHpInfo(int nIndex, string strHp)
	{
		BattleCharcterUI charUi = GetCharInfoUi(nIndex);
		if (charUi != null && charUi.lbl_hp != null)
		{
			charUi.lbl_hp.text = strHp;
		}
	}

	public void SetCharDieIcon(int nIndex)
	{
		BattleCharcterUI charUi = GetCharInfoUi(nIndex);
		if (charUi != null)
		{
			charUi.SetDieIcon();
		}
	}

	BattleCharcterUI GetCharInfoUi(int nIndex)
	{
		if (nIndex < 0 || nIndex >= m_listBattleCharInfoUi.Count)
		{
			return null;
		}

		return m_listBattleCharInfoUi[nIndex];
	}

	/// <summary>
	/// Saves the auto battle choice and hands it to the party: the player's character follows it,
	/// the AI party members always fight on their own.
	/// </summary>
	public void SetAutoBattle(bool bAuto)
	{
		MainGameManager.GetClass().m_localSaveData.SetAutoBattle(bAuto);

		if (m_objAutoOn != null)
		{
			m_objAutoOn.SetActive(bAuto);
		}

		if (CharacterManager.GetClass() == null)
		{
			return;
		}

		List<Character> listParty = CharacterManager.GetClass().m_listPartyChars;
		for (int i = 0; i < listParty.Count; ++i)
		{
			if (listParty[i] == null)
				continue;

			if (listParty[i] == CharacterManager.GetClass().m_NowSelectChar)
				listParty[i].SetAutoMode(bAuto);
			else if (listParty[i].m_charType == E_CHAR_TYPE.PARTY_AI)
				listParty[i].SetAutoMode(true);
		}

		// Auto battle and the open field quest walk exclude each other.
		if (bAuto && IsOpenFieldQuestAuto())
		{
			SetOpenFieldQuestAuto(false);
		}
	}

	public void SetBloodEffect(bool bShow)
	{
		if (m_objBloodEffect != null)
		{
			m_objBloodEffect.SetActive(bShow);
		}
	}

	public void ShowWaveAlarm(int nType, string strMsg, string strSubMsg)
	{
		if (m_waveAlarmManager != null)
		{
			m_waveAlarmManager.AlarmShow(nType, strMsg, strSubMsg);
		}
	}
	#endregion

	#region Boss
	public void ShowBossHpInfo(BossHpInfo.E_HP_TYPE type, bool bShow, string strName = "")
	{
		int nIndex = (int)type;

		if (m_objBossHpInfos != null && nIndex >= 0 && nIndex < m_objBossHpInfos.Length && m_objBossHpInfos[nIndex] != null)
		{
			m_objBossHpInfos[nIndex].SetActive(bShow);
		}

		if (bShow)
		{
			if (m_lblBossNames != null && nIndex >= 0 && nIndex < m_lblBossNames.Length && m_lblBossNames[nIndex] != null)
			{
				m_lblBossNames[nIndex].text = strName;
			}

			SetBossHpRate(type, 1.0f);
		}
	}

	public void SetBossHpRate(BossHpInfo.E_HP_TYPE type, float fRate)
	{
		int nIndex = (int)type;

		if (m_bossHpGauages != null && nIndex >= 0 && nIndex < m_bossHpGauages.Length && m_bossHpGauages[nIndex] != null)
		{
			m_bossHpGauages[nIndex].SetFillValue(Mathf.Clamp01(fRate));
		}
	}

	/// <summary>
	/// Loads the boss entrance panel from its prefab path; it stays hidden until
	/// ShowBossAppearDirection. A second call replaces the first.
	/// </summary>
	public void CreateBossAppreaDirection(int nBossUid, string strPrefabPath)
	{
		HideBossAppearDirection();

		Object prefab = Resources.Load(strPrefabPath);
		if (prefab == null)
		{
			return;
		}

		m_objBossAppearDirection = Instantiate(prefab, transform) as GameObject;
		if (m_objBossAppearDirection != null)
		{
			m_objBossAppearDirection.name = "BossAppearDirection_" + nBossUid;
			m_objBossAppearDirection.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the entrance panel; funcEnd runs when its sequence ends (at once when there is no
	/// panel or no sequence). bRunPopup holds the battle while it plays (funcEnd lets it go).
	/// </summary>
	public void ShowBossAppearDirection(System.Action funcEnd = null, bool bRunPopup = false)
	{
		if (bRunPopup)
		{
			SetRunPopup(true);
		}

		if (m_objBossAppearDirection == null)
		{
			if (funcEnd != null)
				funcEnd();
			return;
		}

		m_objBossAppearDirection.SetActive(true);

		USSequencer sequencer = m_objBossAppearDirection.GetComponentInChildren<USSequencer>();
		if (sequencer == null)
		{
			if (funcEnd != null)
				funcEnd();
			return;
		}

		sequencer.PlaybackFinished = delegate (USSequencer seq)
		{
			if (funcEnd != null)
				funcEnd();
		};
		sequencer.Play();
	}

	public void HideBossAppearDirection()
	{
		if (m_objBossAppearDirection != null)
		{
			Destroy(m_objBossAppearDirection);
			m_objBossAppearDirection = null;
		}
	}
	#endregion

	#region Popups
	public void ShowPopupEventText(bool bShow)
	{
		if (m_popupEventText != null)
		{
			m_popupEventText.gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// The effect of a soul stone's first win; the win follows once it has played.
	/// </summary>
	public void ShowPopupSinsuFirstGetFx(bool bShow)
	{
		if (m_objSinsuFirstGetFx != null)
		{
			m_objSinsuFirstGetFx.SetActive(bShow);
		}

		if (bShow)
		{
			Invoke("EndSinsuFirstGetFx", k_fSinsuFirstGetFxTime);
		}
	}

	const float k_fSinsuFirstGetFxTime = 2.0f;

	void EndSinsuFirstGetFx()
	{
		ShowPopupSinsuFirstGetFx(false);

		if (BattleAreaManager.GetClass() != null)
		{
			BattleAreaManager.GetClass().GetNowMonsterWaveController().RunGameWin();
		}
	}

	/// <summary>
	/// The retry (revive or give up) popup; while it is open the battle waits.
	/// </summary>
	public void ShowPopupStageModeRetry(bool bShow)
	{
		if (m_popupStageModeRetry == null)
		{
			return;
		}

		if (bShow)
		{
			m_popupStageModeRetry.Show();
			Debug.Log("PopupStageModeRetry: " + m_popupStageModeRetry._labelTitle.text + " " + m_popupStageModeRetry._labelHaveMoneyNum.text);

			if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID)
			{
				m_popupStageModeRetry.MyWorldRaidInfo();
			}
		}
		else
		{
			m_popupStageModeRetry.Hide();
		}

		SetRunPopup(bShow);
	}

	/// <summary>
	/// The talk of a quest (its title and target); the next button closes it and runs funcEnd.
	/// A quest without that talk (nTalkTid 0) ends at once.
	/// </summary>
	public void ShowQuestTalkPopup(int nQuestTid, int nTalkTid, bool bStartTalk, System.Action funcEnd)
	{
		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(nQuestTid);

		if (nTalkTid == 0 || dtQuest == null || m_objQuestTalk == null)
		{
			if (funcEnd != null)
				funcEnd();
			return;
		}

		m_funcQuestTalkEnd = funcEnd;

		if (m_lblQuestTalkTitle != null) m_lblQuestTalkTitle.text = dtQuest.GetTitle();
		if (m_lblQuestTalkTarget != null) m_lblQuestTalkTarget.text = dtQuest.GetTarget();

		m_objQuestTalk.SetActive(true);
		ShowBaseUI(false);
		SetRunPopup(true);
	}

	void OnBtnQuestTalkNext()
	{
		if (m_objQuestTalk != null)
		{
			m_objQuestTalk.SetActive(false);
		}

		SetRunPopup(false);

		System.Action funcEnd = m_funcQuestTalkEnd;
		m_funcQuestTalkEnd = null;
		if (funcEnd != null)
		{
			funcEnd();
		}
	}
	#endregion

	#region Open field
	public bool IsOpenFieldQuestAuto()
	{
		if (CharacterManager.GetClass() == null || CharacterManager.GetClass().m_NowSelectChar == null)
		{
			return false;
		}

		return CharacterManager.GetClass().m_NowSelectChar.CheckOpenfieldQuestAuto();
	}

	/// <summary>
	/// Starts the player's walk to the quest's goal, or stops it (no quest named).
	/// </summary>
	public void SetOpenFieldQuestAuto(bool bAuto, int nQuestTid = -1)
	{
		if (CharacterManager.GetClass() == null || CharacterManager.GetClass().m_NowSelectChar == null)
		{
			return;
		}

		Character myChar = CharacterManager.GetClass().m_NowSelectChar;
		myChar.MakeOpenFieldAutoController();
		myChar.OnChangeOpenFieldAutoState(bAuto, nQuestTid);
	}
	#endregion
}
