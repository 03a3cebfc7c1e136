using UnityEngine;

/// <summary>
/// Top bar of the lobby sub screens: the screen title, the player's money, a badge for new items
/// and the back button. In the lobby it describes LobbySceneUIManager's current screen; in the
/// other lobby scenes (PvP lobbies, guild, skill view) default_ui_sub_type names the screen.
/// One instance is reachable through GetClass while it is alive.
/// </summary>
public class LobbySubTopBarController : LobbySubBaseTopBarController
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
	public CButton btn_back;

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
	public override void OnEnable()
	{
		InitSubTypeInfo();
		base.OnEnable();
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
	/// Back action of the bar and of the back key. The skill view scene returns through its own
	/// scene change; a sub view named by default_ui_sub_type (blessing, skill book, a guild
	/// member's info) closes back to the screen it was opened over; in the lobby every other sub
	/// screen returns to the base view; from a scene's main view the player returns to the town.
	/// The skill screen with a changed preset asks to save it first (CancelButtonPressed).
	/// </summary>
	public void OnBtnBack()
	{
		if (SkillViewSceneManager.GetClass() != null)
		{
			SkillViewSceneManager.GetClass().uiController.SceneChangeAction();
			return;
		}

		// Unchanged, CancelButtonPressed comes back here.
		LobbySkillController skill = LobbySkillController.GetClass();
		if (skill != null && skill.gameObject.activeInHierarchy && skill.ExistChangePreset())
		{
			skill.CancelButtonPressed();
			return;
		}

		E_LOBBY_UI_SUB_TYPE subType = default_ui_sub_type;
		if (subType != E_LOBBY_UI_SUB_TYPE.NONE)
		{
			default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.NONE;
			InitSubTypeInfo();

			if (CloseSubView(subType))
				return;
		}

		if (LobbySceneUIManager.GetClass() != null)
		{
			if (LobbySceneUIManager.GetClass().m_nowSelectUISubType != E_LOBBY_UI_SUB_TYPE.BASE)
				LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
			return;
		}

		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
	}

	/// <summary>
	/// Closes the sub view of the given type back to the screen it was opened over: a guild
	/// member's info to the guild, anything in a PvP lobby to that lobby's view (which hides its
	/// sub screens). False when no such screen is open.
	/// </summary>
	bool CloseSubView(E_LOBBY_UI_SUB_TYPE subType)
	{
		if (subType == E_LOBBY_UI_SUB_TYPE.FRIEND_INFO && GuildController.GetClass() != null)
		{
			GuildController.GetClass().Show();
			return true;
		}

		// The blessing view restores the bar's background as it closes.
		if (subType == E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING && WeaponBlessingBaseController.GetClass() != null)
			WeaponBlessingBaseController.GetClass().Hide();

		if (ChallengePvpController.GetClass() != null)
		{
			ChallengePvpController.GetClass().Show();
			return true;
		}

		if (LobbyRealTimePvpController.GetClass() != null)
		{
			LobbyRealTimePvpController.GetClass().Show();
			return true;
		}

		return false;
	}
}
