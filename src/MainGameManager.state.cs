using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;

/// <summary>
/// The signed-in user, money and tickets, server time, scene changes, logout and exit.
/// </summary>
public partial class MainGameManager : MonoBehaviour
{
	/// <summary>
	/// Network trouble met while a scene loads; the popup for it waits until the load ends.
	/// </summary>
	public enum SystemEvent_Type
	{
		KickOut,
		RetryConnectFailed,
		Session_Timeout,
	}

	/// <summary>
	/// The signed-in user: account, characters, inventory and guild.
	/// </summary>
	public NetUserInfo NetUserInfoMine = new NetUserInfo();

	public NineLocalUserInfo m_nineLocalUserInfo = new NineLocalUserInfo();
	QuestManager m_questManager = new QuestManager();
	public LocalSaveData m_localSaveData = new LocalSaveData();

	// The scene asked for last, and the scene before the current one.
	public E_SCENE_TYPE m_reqSceneType = E_SCENE_TYPE.LOGO;
	public E_SCENE_TYPE m_beforeSceneType = E_SCENE_TYPE.LOGO;
	// The lobby opens on this sub screen the next time it loads.
	public E_LOBBY_UI_SUB_TYPE m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
	public int m_nLobbyStartSubTypeForStageTid = -1;

	// Set when the game is closing, so lost connections are not retried.
	public bool m_bRunDestory = false;
	// Battle logic stops updating while this is set.
	public bool m_bPause = false;
	public bool PVP_TEST = false;

	// The first town entry after login shows the start popups (attendance, banners).
	public bool m_bFirstEnterTown = true;
	// Set for a newly made account.
	public bool m_bFirstConnecting = false;

	E_OPTION_VIEW_WING_STATE m_eViewWingOption = E_OPTION_VIEW_WING_STATE.VIEW_ALL;

	const string KEY_VIEW_WING_OPTION = "KEY_VIEW_WING_OPTION";
	const string KEY_GRAPIC_STATE = "KEY_GRAPIC_STATE";
	const string KEY_NEVER_SEE_TODAY_BANNER = "KEY_NEVER_SEE_TODAY_BANNER";

	Dictionary<E_MONEY_TYPE, int> m_dicMoney = new Dictionary<E_MONEY_TYPE, int>();
	Dictionary<E_TICKET_TYPE, TicketDataInfo> m_dicTicket = new Dictionary<E_TICKET_TYPE, TicketDataInfo>();

	/// <summary>
	/// Runs after any money amount changes, so open screens can redraw prices and balances.
	/// </summary>
	public event Action UpdateMoneyEvent;

	// Seconds since 1970 (UTC) as the server last sent them, and the local clock at that moment.
	long m_lServerTime = 0;
	float m_fServerTimeSetRealTime = 0.0f;
	// The next daily content reset, in server time.
	DateTime m_nextContentResetTime = DateTime.MaxValue;
	Coroutine m_coContentResetCheck = null;

	bool m_bLoadingScene = false;

	/// <summary>
	/// Network events met during a scene load, with their parameter (the kick-out reason).
	/// </summary>
	List<KeyValuePair<SystemEvent_Type, int>> m_listSystemEvent = new List<KeyValuePair<SystemEvent_Type, int>>();

	void Update()
	{
		// Logo opens Title itself, without RunSceneChaneForCreateFade; the scene type follows here.
		if (m_nowSceneType == E_SCENE_TYPE.LOGO && SceneManager.GetActiveScene().name == "Title")
		{
			m_beforeSceneType = m_nowSceneType;
			m_nowSceneType = E_SCENE_TYPE.TITLE;
			m_reqSceneType = E_SCENE_TYPE.TITLE;
		}

		if (m_listSystemEvent.Count > 0 && InLoadingScene() == false)
			RunSystemEvent();
	}

	void OnApplicationQuit()
	{
		m_bRunDestory = true;
	}

	#region User
	public QuestManager GetQuestManager()
	{
		return m_questManager;
	}

	/// <summary>
	/// The character the user plays now (User.my_character_idx).
	/// </summary>
	public PbufCharacter GetSelectedCharacter()
	{
		return NetUserInfoMine.User.GetSelectedCharacter();
	}

	/// <summary>
	/// The user's character with this char_id, or null.
	/// </summary>
	public PbufCharacter GetCharacter(int nCharId)
	{
		return NetUserInfoMine.User.characters.Find((PbufCharacter character) => character.char_id == nCharId);
	}

	/// <summary>
	/// The user's character of this class, or null.
	/// </summary>
	public PbufCharacter GetCharacter(E_CHAR_JOB_TYPE jobType)
	{
		return NetUserInfoMine.User.characters.Find((PbufCharacter character) => character.class_type == jobType);
	}

	/// <summary>
	/// Another player's character as a user of its own: one character, selected, whose equipped
	/// items make up the inventory. uid is the owner's account (may be empty).
	/// </summary>
	public NetUserInfo CreateFriendUserInfo(PbufOtherCharacterInfo otherChar, string uid)
	{
		NetUserInfo userInfo = new NetUserInfo();

		if (otherChar == null)
			return userInfo;

		userInfo.User.uid = string.IsNullOrEmpty(uid) ? otherChar.account_uuid : uid;
		userInfo.User.nickname = otherChar.nickname;

		PbufCharacter character = new PbufCharacter();
		character.char_id = otherChar.char_id;
		character.level = otherChar.level;
		character.max_level = otherChar.level;
		character.total_level = otherChar.level;

		DTCharacterInfo dtCharInfo = GameDataManager.GetClass().GetDTCharacterInfo(otherChar.char_id);
		if (dtCharInfo != null)
			character.class_type = dtCharInfo.m_charJobType;

		for (int i = 0; i < otherChar.map_character_stat.Count; i++)
		{
			MapCharacterAbilityEntry stat = new MapCharacterAbilityEntry();
			stat.key = otherChar.map_character_stat[i].key;
			stat.value = otherChar.map_character_stat[i].value;
			character.map_character_stat.Add(stat);
		}

		// Every item sent is worn by that character.
		for (int i = 0; i < otherChar.equip_item.Count; i++)
		{
			the_nine_messages_game_item.PbufEquipItem equipItem = otherChar.equip_item[i];
			userInfo.Inven.inven_equip.Add(equipItem);

			DTEquipItemInfo dtEquipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(equipItem.tid);
			if (dtEquipInfo != null)
				character.SetEquipItem(dtEquipInfo.m_equipType, equipItem.uid);
		}

		if (otherChar.soulstone != null)
			character.soulstones.Add(otherChar.soulstone);

		userInfo.User.characters.Add(character);
		userInfo.User.my_character_idx = character.char_id;

		return userInfo;
	}

	/// <summary>
	/// Refreshes the name tag over the user's own character in the town: guild and nickname.
	/// </summary>
	public void SetUserCharacterName()
	{
		if (m_nowSceneType != E_SCENE_TYPE.LOBBY || CharacterManager.GetClass() == null)
			return;

		Character myChar = CharacterManager.GetClass().m_NowSelectChar;
		if (myChar == null)
			return;

		LobbyUserObject userObject = myChar.gameObject.GetComponent<LobbyUserObject>();
		if (userObject == null)
			return;

		Color gradeNameColor = new Color(8.0f / 255.0f, 240.0f / 255.0f, 0.0f / 255.0f);
		string strGuildName = string.IsNullOrEmpty(NetUserInfoMine.User.guild_uuid) ? string.Empty : NetUserInfoMine.User.guild;

		userObject.SetUserUIData(strGuildName, NetUserInfoMine.User.nickname, string.Empty, gradeNameColor);
	}

	/// <summary>
	/// Hands the selected character's state to the platform SDK (player id, name, level,
	/// experience, cash, server).
	/// </summary>
	public void SendPlatformUserInfo()
	{
		PbufCharacter character = GetSelectedCharacter();
		if (character == null || NativePlatformManager.GetClass() == null)
			return;

		NativePlatformManager.GetClass().SendPlayerInfo(NetUserInfoMine.User.uid,
			NetUserInfoMine.User.nickname,
			character.level.ToString(),
			character.exp.ToString(),
			GetMoney(E_MONEY_TYPE.MONEY).ToString(),
			m_nineLocalUserInfo.m_strServerID);
	}
	#endregion

	#region Money, Ticket
	/// <summary>
	/// The amount held, 0 for a money type the server has not sent yet.
	/// </summary>
	public int GetMoney(E_MONEY_TYPE moneyType)
	{
		int nCount = 0;
		m_dicMoney.TryGetValue(moneyType, out nCount);
		return nCount;
	}

	/// <summary>
	/// The server sends the new amount held, not a difference.
	/// </summary>
	public void UpdateMoney(PbufMoney money)
	{
		if (money == null)
			return;

		m_dicMoney[money.type] = money.count;

		if (UpdateMoneyEvent != null)
			UpdateMoneyEvent();
	}

	public void UpdateMoneyList(List<PbufMoney> listMoney)
	{
		if (listMoney == null)
			return;

		for (int i = 0; i < listMoney.Count; i++)
		{
			if (listMoney[i] != null)
				m_dicMoney[listMoney[i].type] = listMoney[i].count;
		}

		if (UpdateMoneyEvent != null)
			UpdateMoneyEvent();
	}

	/// <summary>
	/// The tickets of a type, or null for a type the ticket table does not know. A known type the
	/// server has not sent yet holds 0.
	/// </summary>
	public TicketDataInfo GetTicket(E_TICKET_TYPE ticketType)
	{
		TicketDataInfo ticket = null;
		if (m_dicTicket.TryGetValue(ticketType, out ticket))
			return ticket;

		if (GameDataManager.GetClass().GetDTTicketInfoByTicketType(ticketType) == null)
			return null;

		ticket = new TicketDataInfo();
		m_dicTicket.Add(ticketType, ticket);
		return ticket;
	}

	public int GetTicketCount(E_TICKET_TYPE ticketType)
	{
		TicketDataInfo ticket = GetTicket(ticketType);
		return ticket == null ? 0 : ticket.count;
	}

	/// <summary>
	/// The server sends the tickets now held of one type.
	/// </summary>
	public void UpdateTicket(PbufTicket ticket)
	{
		if (ticket == null)
			return;

		TicketDataInfo info = null;
		if (m_dicTicket.TryGetValue(ticket.type, out info) == false)
		{
			info = new TicketDataInfo();
			m_dicTicket.Add(ticket.type, info);
		}

		info.count = ticket.count;
	}

	public void UpdateTicketList(List<PbufTicket> listTicket)
	{
		if (listTicket == null)
			return;

		for (int i = 0; i < listTicket.Count; i++)
			UpdateTicket(listTicket[i]);
	}
	#endregion

	#region Server Time
	/// <summary>
	/// The server clock in seconds since 1970 (UTC), as last received.
	/// </summary>
	public long Server_Time
	{
		get { return m_lServerTime; }
		set
		{
			m_lServerTime = value;
			m_fServerTimeSetRealTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// The server clock now, in local time: the last server time plus the time since it came.
	/// Before the server sent its time the device clock stands in.
	/// </summary>
	public DateTime GetServerTime()
	{
		if (m_lServerTime == 0)
			return DateTime.Now;

		double dPassed = Time.realtimeSinceStartup - m_fServerTimeSetRealTime;
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(m_lServerTime + dPassed).ToLocalTime();
	}

	/// <summary>
	/// Starts watching for the daily reset (midnight, server time). At the reset the once-a-day
	/// popups may show again and the event list is asked for anew.
	/// </summary>
	public void StartContentResetTimeCheck()
	{
		m_nextContentResetTime = GetServerTime().Date.AddDays(1);

		if (m_coContentResetCheck != null)
			StopCoroutine(m_coContentResetCheck);

		m_coContentResetCheck = StartCoroutine(CoContentResetTimeCheck());
	}

	IEnumerator CoContentResetTimeCheck()
	{
		while (true)
		{
			yield return new WaitForSecondsRealtime(1.0f);

			DateTime now = GetServerTime();
			if (now < m_nextContentResetTime)
				continue;

			m_nextContentResetTime = now.Date.AddDays(1);

			isDefensePopupRepeat = false;
			isStoneSmashAlarmPopupShown = false;
			m_nConfirmWorldRaidAlarm = false;
			bRealTimePvpEnterPopup = false;

			if (Singleton<IFunNetworkManager>.Instance != null && Singleton<IFunNetworkManager>.Instance.IsLogin)
				Singleton<NineEventManager>.Instance.RequestEventList(null);
		}
	}
	#endregion

	#region Scene
	/// <summary>
	/// Darkens the screen, loads the scene by name, then clears the screen again. Input waits until
	/// the new scene shows. A request made while another load runs is dropped.
	/// </summary>
	public void RunSceneChaneForCreateFade(E_SCENE_TYPE sceneType, string strSceneName)
	{
		if (m_bLoadingScene)
			return;

		m_bLoadingScene = true;
		m_reqSceneType = sceneType;

		StartCoroutine(CoSceneChange(sceneType, strSceneName));
	}

	IEnumerator CoSceneChange(E_SCENE_TYPE sceneType, string strSceneName)
	{
		KeyListener.GetClass().isPlaySequence = true;

		GameObject objFade = new GameObject("SceneChangeFade");
		FadeInOutEx fade = objFade.AddComponent<FadeInOutEx>();
		fade.fadeSpeed = 0.3f;
		fade.fadeOnStart = false;
		fade.sceneChange = true;
		fade.fadeOutTexture = Resources.Load("Textures/Common/blackdot_2", typeof(Texture2D)) as Texture2D;
		fade.fadeOut();

		yield return new WaitForSecondsRealtime(fade.fadeSpeed);

		Time.timeScale = 1.0f;
		m_bPause = false;

		AsyncOperation async = SceneManager.LoadSceneAsync(strSceneName);
		while (async != null && async.isDone == false)
			yield return null;

		if (SceneManager.GetActiveScene().name == strSceneName)
		{
			m_beforeSceneType = m_nowSceneType;
			m_nowSceneType = sceneType;
		}
		else
		{
			// The scene could not be loaded: the game stays where it was.
			m_reqSceneType = m_nowSceneType;
		}
		m_bLoadingScene = false;

		fade.fadeIn();
		yield return new WaitForSecondsRealtime(fade.fadeSpeed);

		Destroy(objFade);

		KeyListener.GetClass().isPlaySequence = false;
	}

	/// <summary>
	/// While a scene loads no popup can show.
	/// </summary>
	public bool InLoadingScene()
	{
		return m_bLoadingScene || Application.isLoadingLevel;
	}

	public bool IsInStoneSmashScene()
	{
		return m_nowSceneType == E_SCENE_TYPE.STONESMASH;
	}

	/// <summary>
	/// Keeps a network event for the end of the scene load; the popup for it shows then.
	/// </summary>
	public void SaveSystemEvent(SystemEvent_Type eventType, int nParam = 0)
	{
		m_listSystemEvent.Add(new KeyValuePair<SystemEvent_Type, int>(eventType, nParam));
	}

	/// <summary>
	/// Shows the popup of the first saved event, as the network manager shows it outside a load:
	/// a kick-out or a failed reconnect ends the game, a closed session logs out. The rest are
	/// dropped, since each of them ends the session.
	/// </summary>
	void RunSystemEvent()
	{
		KeyValuePair<SystemEvent_Type, int> systemEvent = m_listSystemEvent[0];
		m_listSystemEvent.Clear();

		string strMessageBody = string.Empty;
		Action<bool> onClose = null;

		switch (systemEvent.Key)
		{
			case SystemEvent_Type.KickOut:
				switch ((E_USER_KICKOUT_REASON_TYPE)systemEvent.Value)
				{
					case E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_UPDATE:
						strMessageBody = GameDataManager.GetClass().GetText(29342);
						break;
					case E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_BLOCK:
						strMessageBody = GameDataManager.GetClass().GetText(29107);
						break;
					case E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_DUPLICATE:
						strMessageBody = GameDataManager.GetClass().GetText(29343);
						break;
					case E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_MAINTANENCE:
						strMessageBody = GameDataManager.GetClass().GetText(29344);
						break;
					case E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_ONESTORE_COUPON_PACKAGE_PAYMENT_FAIL:
						strMessageBody = GameDataManager.GetClass().GetText(29853);
						break;
				}
				onClose = (bool b) => { RunGameExit(); };
				break;

			case SystemEvent_Type.RetryConnectFailed:
				strMessageBody = GameDataManager.GetClass().GetText(30000681);
				onClose = (bool b) =>
				{
					NativePlatformManager.GetClass().SendLog("GAME_SEVER_CONNECT_FAIL");
					RunGameExit();
				};
				break;

			case SystemEvent_Type.Session_Timeout:
				strMessageBody = GameDataManager.GetClass().GetText(30000680);
				onClose = (bool b) => { OnLogout(); };
				break;
		}

		Singleton<TutorialManager>.Instance.ForceHideTutorial();
		KeyListener.GetClass().isPlaySequence = true;

		OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		if (popup != null)
			popup.Show(onClose, GameDataManager.GetClass().GetText(29004), strMessageBody, string.Empty);
	}

	/// <summary>
	/// Ends the game; the closing connection is not retried.
	/// </summary>
	public void RunGameExit()
	{
		m_bRunDestory = true;
		Application.Quit();
	}

	/// <summary>
	/// Closes the session, forgets the signed-in user and returns to the title. bPlatformLogout
	/// also signs out of the platform account; bClearLocalData forgets the choices saved on the
	/// device (the account was deleted).
	/// </summary>
	public void OnLogout(bool bPlatformLogout = false, bool bClearLocalData = false)
	{
		IFunNetworkManager network = Singleton<IFunNetworkManager>.Instance;
		if (network != null)
		{
			network.IsLogin = false;
			network.RunDisconnectEx();
		}

		if (bPlatformLogout && NativePlatformManager.GetClass() != null)
			NativePlatformManager.GetClass().ToastLogout();

		if (bClearLocalData)
			m_localSaveData.Clear();

		ClearUserData();

		RunSceneChaneForCreateFade(E_SCENE_TYPE.TITLE, "Title");
	}

	/// <summary>
	/// Everything learned about the signed-in user; the next login fills it again.
	/// </summary>
	void ClearUserData()
	{
		NetUserInfoMine = new NetUserInfo();
		m_dicMoney.Clear();
		m_dicTicket.Clear();
		m_listSystemEvent.Clear();

		ClearFriendData();
		ClearNewItemData();
		ClearBattleData();

		if (m_coContentResetCheck != null)
		{
			StopCoroutine(m_coContentResetCheck);
			m_coContentResetCheck = null;
		}

		m_questManager = new QuestManager();
		m_bFirstEnterTown = true;
		m_bFirstConnecting = false;
		m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
	}
	#endregion

	#region Option
	/// <summary>
	/// Reads the choices saved on the device: auto battle, chat filters, server, graphics and wing
	/// display.
	/// </summary>
	public void LocalOptionDataLoad()
	{
		m_localSaveData.Init();
		m_nineLocalUserInfo.Load();

		m_eViewWingOption = (E_OPTION_VIEW_WING_STATE)PlayerPrefs.GetInt(KEY_VIEW_WING_OPTION, (int)E_OPTION_VIEW_WING_STATE.VIEW_ALL);

		if (PlayerPrefs.HasKey(KEY_GRAPIC_STATE))
		{
			E_OPTION_GRAPIC_STATE grapicState = (E_OPTION_GRAPIC_STATE)PlayerPrefs.GetInt(KEY_GRAPIC_STATE);
			Grapic_Setting(grapicState, m_nineLocalUserInfo.m_grapicStateInfo);
		}
	}

	public E_OPTION_VIEW_WING_STATE GetViewWingOption()
	{
		return m_eViewWingOption;
	}

	/// <summary>
	/// A device with few cores that has never had a graphics choice saved starts on LOW.
	/// </summary>
	public bool CheckLowDeviceSpec()
	{
		if (PlayerPrefs.HasKey(KEY_GRAPIC_STATE))
			return false;

		return Environment.ProcessorCount <= 2;
	}

	/// <summary>
	/// LOW, NORMAL and HIGH set every graphics value; CUSTOM keeps the values as the option screen
	/// edited them in m_grapicStateInfo (the object its callers pass as grapicInfo). The values are
	/// applied (frame rate, resolution) and saved on the device.
	/// </summary>
	public void Grapic_Setting(E_OPTION_GRAPIC_STATE grapicState, GrapicStateInfo grapicInfo)
	{
		GrapicStateInfo info = m_nineLocalUserInfo.m_grapicStateInfo;

		switch (grapicState)
		{
			case E_OPTION_GRAPIC_STATE.LOW:
				SetGrapicValues(info, false, false, false, false, 35, 960, 540, 1, 0);
				break;
			case E_OPTION_GRAPIC_STATE.NORMAL:
				SetGrapicValues(info, false, true, false, true, 40, 1024, 576, 0, 0);
				break;
			case E_OPTION_GRAPIC_STATE.HIGH:
				SetGrapicValues(info, true, true, true, true, 45, 1280, 720, 2, 1);
				break;
		}

		if (info.m_nFrameRate > 0)
			Application.targetFrameRate = info.m_nFrameRate;

		if (info.m_nScreenWidth > 0 && info.m_nScreenHight > 0)
			Screen.SetResolution(info.m_nScreenWidth, info.m_nScreenHight, true);

		PlayerPrefs.SetInt(KEY_GRAPIC_STATE, (int)grapicState);
		m_nineLocalUserInfo.SaveGrapicState();
		Debug.Log(string.Format("Graphics {0}: hdr {1}, bloom {2}, motion blur {3}, shadow {4}, {5} fps, {6}x{7}, brightness {8}, hit fx {9}, skill fx {10}",
			grapicState, info.m_bHdr, info.m_bBloom, info.m_bMotionBlur, info.m_bShdow, info.m_nFrameRate, info.m_nScreenWidth, info.m_nScreenHight,
			info.m_nScreenBrightness, info.m_nHitFxState, info.m_nSkillFxState));
	}

	/// <summary>
	/// A preset: the hit effect level (0 to 2) and the skill effect level (0 or 1, as its option's two
	/// buttons).
	/// </summary>
	static void SetGrapicValues(GrapicStateInfo info, bool bHdr, bool bBloom, bool bMotionBlur, bool bShadow,
		int nFrameRate, int nScreenWidth, int nScreenHight, int nHitFxState, int nSkillFxState)
	{
		info.m_bHdr = bHdr;
		info.m_bBloom = bBloom;
		info.m_bMotionBlur = bMotionBlur;
		info.m_bShdow = bShadow;
		info.m_nFrameRate = nFrameRate;
		info.m_nScreenWidth = nScreenWidth;
		info.m_nScreenHight = nScreenHight;
		info.m_nHitFxState = nHitFxState;
		info.m_nSkillFxState = nSkillFxState;
	}

	/// <summary>
	/// The choice of one graphics option as its button index (on/off is 1/0; frame rate 35, 40, 45
	/// and resolution 960, 1024, 1280 wide are 0, 1, 2), or the slider value for brightness (the
	/// stored brightness less its 30 minimum).
	/// </summary>
	public int OptionStatusValue(E_CUSTOM_OPTION option)
	{
		GrapicStateInfo info = m_nineLocalUserInfo.m_grapicStateInfo;

		switch (option)
		{
			case E_CUSTOM_OPTION.HDR: return info.m_bHdr ? 1 : 0;
			case E_CUSTOM_OPTION.BLOOM: return info.m_bBloom ? 1 : 0;
			case E_CUSTOM_OPTION.MOTION_BLUR: return info.m_bMotionBlur ? 1 : 0;
			case E_CUSTOM_OPTION.SHADOW: return info.m_bShdow ? 1 : 0;
			case E_CUSTOM_OPTION.FRAME_RATE:
				if (info.m_nFrameRate >= 45) return 2;
				if (info.m_nFrameRate >= 40) return 1;
				return 0;
			case E_CUSTOM_OPTION.RESOLUTION:
				if (info.m_nScreenWidth >= 1280) return 2;
				if (info.m_nScreenWidth >= 1024) return 1;
				return 0;
			case E_CUSTOM_OPTION.BRIGHTNESS: return info.m_nScreenBrightness - 30;
			case E_CUSTOM_OPTION.HIT_FX: return info.m_nHitFxState;
			case E_CUSTOM_OPTION.SKILL_FX: return info.m_nSkillFxState;
		}

		return 0;
	}

	/// <summary>
	/// The title of a graphics option, from the enum text table.
	/// </summary>
	public string OptionStatusName(E_CUSTOM_OPTION option)
	{
		return GameDataManager.GetClass().GetEnumText(option);
	}

	/// <summary>
	/// True when the player chose not to see the banners again today.
	/// </summary>
	public bool IsNeverSeeTodayBanner()
	{
		string strDay = PlayerPrefs.GetString(KEY_NEVER_SEE_TODAY_BANNER, string.Empty);
		return strDay == GetServerTime().ToString("yyyyMMdd");
	}
	#endregion
}
