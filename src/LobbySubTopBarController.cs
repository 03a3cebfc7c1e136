using UnityEngine;
using the_nine_define;

/// <summary>
/// Top bar of the lobby sub screens: the screen title, the player's money, a badge for new items
/// and the back button. In the lobby it describes LobbySceneUIManager's current screen; in the
/// other lobby scenes (PvP lobbies, guild, skill view) default_ui_sub_type names the screen.
/// One instance is reachable through GetClass while it is alive.
/// </summary>
public class LobbySubTopBarController : MonoBehaviour
{
	static LobbySubTopBarController s_instance = null;

	/// <summary>
	/// Screen the bar describes where no lobby UI manager chooses it. NONE means the scene's own
	/// main view.
	/// </summary>
	public E_LOBBY_UI_SUB_TYPE default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.NONE;

	/// <summary>
	/// Bar backgrounds: [0] the normal one, [1] the one screens with their own back art switch to.
	/// </summary>
	public GameObject[] sub_bg;

	public UILabel lbl_title;
	public UILabel lbl_gold;
	public UILabel lbl_crystal;
	public CButton btn_back;
	public GameObject obj_newItem;

	public static LobbySubTopBarController GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	void Start()
	{
		if (btn_back != null)
			btn_back.m_btnFun = OnBtnBack;
	}

	/// <summary>
	/// Lays the bar out again for the screen now open. Screens call this directly after changing
	/// what the bar should describe.
	/// </summary>
	public void OnEnable()
	{
		InitSubTypeInfo();
		UpdateMoney();
		CheckNewItem();
	}

	/// <summary>
	/// The screen the bar describes: default_ui_sub_type when set, otherwise the lobby's current
	/// screen.
	/// </summary>
	E_LOBBY_UI_SUB_TYPE GetNowSubType()
	{
		if (default_ui_sub_type != E_LOBBY_UI_SUB_TYPE.NONE)
			return default_ui_sub_type;

		if (LobbySceneUIManager.GetClass() != null)
			return LobbySceneUIManager.GetClass().m_nowSelectUISubType;

		return E_LOBBY_UI_SUB_TYPE.NONE;
	}

	/// <summary>
	/// Sets the title from the enum text of the screen now described.
	/// </summary>
	public void InitSubTypeInfo()
	{
		if (lbl_title == null)
			return;

		E_LOBBY_UI_SUB_TYPE subType = GetNowSubType();
		lbl_title.text = subType == E_LOBBY_UI_SUB_TYPE.NONE ? string.Empty : GameDataManager.GetClass().GetEnumText(subType);
	}

	/// <summary>
	/// Shows the money the player holds now; called after anything that spends or grants money.
	/// </summary>
	public void UpdateMoney()
	{
		if (MainGameManager.GetClass() == null)
			return;

		if (lbl_gold != null)
			lbl_gold.text = UtilityEx.SetCountComma(MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD));

		if (lbl_crystal != null)
			lbl_crystal.text = UtilityEx.SetCountComma(MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.MONEY));
	}

	/// <summary>
	/// The new badge is lit while any new equipment, jewel, consumable or skill book flag is set.
	/// </summary>
	public void CheckNewItem()
	{
		if (obj_newItem == null || MainGameManager.GetClass() == null)
			return;

		MainGameManager mgr = MainGameManager.GetClass();
		bool bNew = mgr.m_newItemType[3] || mgr.m_newItemType[4] || mgr.m_newItemType[5] || mgr.m_newItemType[9];

		if (obj_newItem.activeSelf != bNew)
			obj_newItem.SetActive(bNew);
	}

	/// <summary>
	/// Back action of the bar and of the back key. The skill view scene returns through its own
	/// scene change; in the lobby every sub screen returns to the base view; a sub view opened
	/// inside another scene (blessing, skills, friend info) closes back to that scene's main view;
	/// from a scene's main view the player returns to the town.
	/// </summary>
	public void OnBtnBack()
	{
		if (SkillViewSceneManager.GetClass() != null)
		{
			SkillViewSceneManager.GetClass().uiController.SceneChangeAction();
			return;
		}

		if (LobbySceneUIManager.GetClass() != null)
		{
			if (LobbySceneUIManager.GetClass().m_nowSelectUISubType != E_LOBBY_UI_SUB_TYPE.BASE)
				LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
			return;
		}

		if (default_ui_sub_type != E_LOBBY_UI_SUB_TYPE.NONE)
		{
			CloseSubView(default_ui_sub_type);

			default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.NONE;
			InitSubTypeInfo();
			return;
		}

		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
	}

	/// <summary>
	/// Hides the sub view of the given type and shows the main view of the scene it was opened in.
	/// </summary>
	void CloseSubView(E_LOBBY_UI_SUB_TYPE subType)
	{
		switch (subType)
		{
			case E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING:
				if (WeaponBlessingBaseController.GetClass() != null)
					WeaponBlessingBaseController.GetClass().Hide();
				break;
			case E_LOBBY_UI_SUB_TYPE.SKILL:
			case E_LOBBY_UI_SUB_TYPE.SKILLBOOK:
				if (LobbySkillController.GetClass() != null)
					LobbySkillController.GetClass().Hide();
				break;
			case E_LOBBY_UI_SUB_TYPE.FRIEND_INFO:
				if (GuildController.GetClass() != null)
				{
					GuildController.GetClass().m_friendInfoController.Hide();
					GuildController.GetClass().Show();
					return;
				}
				break;
		}

		if (ChallengePvpController.GetClass() != null)
			ChallengePvpController.GetClass().Show();
		else if (LobbyRealTimePvpController.GetClass() != null)
			LobbyRealTimePvpController.GetClass().Show();
	}
}
