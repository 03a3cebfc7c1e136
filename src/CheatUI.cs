using UnityEngine;

/// <summary>
/// Debug panel that works only in the editor and opens after three quick clicks outside battle
/// scenes once logged in. Init maps each cheat type name to a processor object. Choosing a type
/// fills the command list and tip from that processor. Send passes "command value" as the
/// processor's parameter and calls Request, and Macro calls RunMacro. The dropdown's value string
/// is the key for every lookup, so the enum names, dropdown items and table keys must match
/// exactly.
/// </summary>
public class CheatUI : Singleton<CheatUI>
{
	public enum eCheat_Type
	{
		Money = 0,
		Consume_item = 1,
		Equip_Item = 2,
		Jewel_Item = 3,
		Skill_Result = 4,
		Character_Levelup = 5,
		FreeStage = 6,
		Ticket = 7,
		Training_Point = 8,
		Content_Open = 9,
		SoulStone_Levelup = 10,
		Create_Dummy_User = 11,
		Create_Test_Account = 12,
		Mail = 13,
		Skill_Book = 14,
		Tutorial = 15,
		Quest = 16,
		Market = 17,
		Worldboss = 18,
		/// <summary>
		/// Count is not a cheat type; Init's loop stops before it, so it is not listed in the
		/// dropdown.
		/// </summary>
		Count = 19
	}

	/// <summary>
	/// Seconds without a click after which a partial run of clicks is reset.
	/// </summary>
	private const float _sensitivity = 0.3f;

	/// <summary>
	/// Clicks needed to open the panel; Update compares against the literal 3 rather than this
	/// constant.
	/// </summary>
	private const int _invokeCount = 3;

	private int _clickCount;

	private float _timeElapsed;

	private UIPopupList _cheatTypeList;

	private UIPopupList _mainCommandList;

	private UIInput _commandInput;

	private UILabel _lblTips;

	private CButton _btnClose;

	private CButton _btnSend;

	private CButton _btnMacro;

	private Transform _root;

	private System.Collections.Generic.Dictionary<string, CheatProcessorBase> _cheatPRocessorTable = new System.Collections.Generic.Dictionary<string, CheatProcessorBase>();

	protected override void OnStart()
	{
		// Unity's Destroy takes effect at the end of the frame, so Init and SetDontDestroyOnLoad
		// still run here outside the editor.
		if (!Application.isEditor)
		{
			Object.Destroy(base.gameObject);
		}
		Init();
		SetDontDestroyOnLoad();
	}

	public void Init()
	{
		_root = base.transform.FindChild("Camera/root");
		_root.gameObject.SetActive(false);
		_cheatTypeList = _root.FindChild("cheat_type_list").GetComponent<UIPopupList>();
		_mainCommandList = _root.FindChild("main_command_list").GetComponent<UIPopupList>();
		_commandInput = _root.FindChild("command_input").GetComponent<UIInput>();
		_lblTips = _root.FindChild("lbl_tips").GetComponent<UILabel>();
		_btnClose = _root.FindChild("btn_x").GetComponent<CButton>();
		_btnClose.m_btnFun = CloseButtonPressed;
		_btnMacro = _root.FindChild("btn_macro").GetComponent<CButton>();
		_btnMacro.m_btnFun = MacroButtonPressed;
		_btnSend = _root.FindChild("btn_send").GetComponent<CButton>();
		_btnSend.m_btnFun = SendButtonPressed;
		_cheatTypeList.items.Clear();
		// The 19 matches eCheat_Type.Count, so the loop adds every type except Count, in enum
		// order.
		for (int i = 0; i < 19; i++)
		{
			_cheatTypeList.items.Add(((eCheat_Type)i).ToString());
		}
		// Dictionary.Add throws on a duplicate key, so each type name can be registered only once.
		// A name shown in the dropdown but absent here makes the table lookups below throw.
		_cheatPRocessorTable.Add(eCheat_Type.Money.ToString(), new CheatProcessorMoney());
		_cheatPRocessorTable.Add(eCheat_Type.Consume_item.ToString(), new CheatProcessorConsumeItem());
		_cheatPRocessorTable.Add(eCheat_Type.Equip_Item.ToString(), new CheatProcessorEquipItem());
		_cheatPRocessorTable.Add(eCheat_Type.Jewel_Item.ToString(), new CheatProcessorJewelItem());
		_cheatPRocessorTable.Add(eCheat_Type.Skill_Result.ToString(), new CheatProcessorSkill());
		_cheatPRocessorTable.Add(eCheat_Type.Character_Levelup.ToString(), new CheatProcessorCharacterLevelup());
		_cheatPRocessorTable.Add(eCheat_Type.FreeStage.ToString(), new CheatProcessorCharacterFreeStage());
		_cheatPRocessorTable.Add(eCheat_Type.Training_Point.ToString(), new CheatProcessorCharacterTrainingPoint());
		_cheatPRocessorTable.Add(eCheat_Type.Content_Open.ToString(), new CheatProcessorContentsOpen());
		_cheatPRocessorTable.Add(eCheat_Type.Ticket.ToString(), new CheatProcessorTicket());
		_cheatPRocessorTable.Add(eCheat_Type.SoulStone_Levelup.ToString(), new CheatProcessorSoulStoneLevelup());
		_cheatPRocessorTable.Add(eCheat_Type.Create_Dummy_User.ToString(), new CheatProcessorCreateDummyUser());
		_cheatPRocessorTable.Add(eCheat_Type.Create_Test_Account.ToString(), new CheatProcessorCreateTestAccount());
		_cheatPRocessorTable.Add(eCheat_Type.Mail.ToString(), new CheatProcessorMail());
		_cheatPRocessorTable.Add(eCheat_Type.Skill_Book.ToString(), new CheatProcessorSkillBook());
		_cheatPRocessorTable.Add(eCheat_Type.Tutorial.ToString(), new CheatProcessorTutorial());
		_cheatPRocessorTable.Add(eCheat_Type.Quest.ToString(), new CheatProcessorQuest());
		_cheatPRocessorTable.Add(eCheat_Type.Market.ToString(), new CheatProcessorMarket());
		_cheatPRocessorTable.Add(eCheat_Type.Worldboss.ToString(), new CheatProcessorWorldRaid());
	}

	private void Update()
	{
		if (!Singleton<IFunNetworkManager>.Instance.IsLogin)
		{
			return;
		}
		// The panel cannot be opened in these battle, PvP and open field scenes.
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.BATTLE_NORMAL || MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.BATTLE_SINSU_BATTLE || MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.PVP_1_1 || MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.OPEN_FIELD)
		{
			return;
		}
		// While the panel is open, clicks are not counted.
		if (_root.gameObject.activeSelf)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Each click resets the idle timer, so clicks must come no more than 0.3 s apart.
			// Example: clicks at 0.0, 0.2 and 0.4 s open the panel, but any gap over 0.3 s drops
			// the count back to zero.
			_clickCount++;
			_timeElapsed = 0f;
			if (_clickCount == 3)
			{
				ShowCheatUI();
				_clickCount = 0;
			}
		}
		else
		{
			_timeElapsed += Time.deltaTime;
			if (_timeElapsed > 0.3f)
			{
				_timeElapsed = 0f;
				_clickCount = 0;
			}
		}
	}

	private void ShowCheatUI()
	{
		_root.gameObject.SetActive(true);
		// Resets the type dropdown to its first entry each time the panel opens.
		_cheatTypeList.value = _cheatTypeList.items[0];
	}

	/// <summary>
	/// Runs when the cheat type changes. It rebuilds the command list from the chosen processor and
	/// selects the first command, so each processor needs at least one command.
	/// </summary>
	public void CheatDropdownValueChanged()
	{
		_commandInput.value = string.Empty;
		_mainCommandList.items.Clear();
		CheatProcessorBase cheatProcessorBase = _cheatPRocessorTable[_cheatTypeList.value];
		_lblTips.text = cheatProcessorBase.GetTipMsg();
		System.Collections.Generic.List<string> cheatCommands = cheatProcessorBase.CheatCommands;
		foreach (string item in cheatCommands)
		{
			_mainCommandList.items.Add(item);
		}
		_mainCommandList.value = _mainCommandList.items[0];
	}

	public void CloseButtonPressed()
	{
		_root.gameObject.SetActive(false);
	}

	public void MacroButtonPressed()
	{
		CheatProcessorBase cheatProcessorBase = _cheatPRocessorTable[_cheatTypeList.value];
		cheatProcessorBase.RunMacro();
	}

	public void SendButtonPressed()
	{
		CheatProcessorBase cheatProcessorBase = _cheatPRocessorTable[_cheatTypeList.value];
		// Example: the command "Quest Accept" with input "1001" gives the parameter "Quest Accept
		// 1001". An empty input still leaves a trailing space.
		cheatProcessorBase.Param = _mainCommandList.value + " " + _commandInput.value;
		cheatProcessorBase.Request();
	}
}
