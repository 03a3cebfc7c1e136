using UnityEngine;

/// <summary>
/// The guild screen. A player in a guild sees the member screen (m_SubController), one without a
/// guild the join and create screen (m_nonSubController); a member's details open in
/// m_friendInfoController. GetClass is set only while the screen is open, so guild notices update
/// the screen only then.
/// </summary>
public class GuildController : LobbyUIControllerBase
{
	static GuildController s_instance;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.GUILD; }
	}

	public GuildSubsciberController m_SubController;
	public GuildNonSubsciberController m_nonSubController;
	public FriendInfoController m_friendInfoController;

	public static GuildController GetClass()
	{
		return s_instance;
	}

	public override void Init()
	{
		m_SubController.Init();
		m_nonSubController.Init();
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	/// <summary>
	/// Also used to redraw the open screen after joining or leaving a guild.
	/// </summary>
	public override void Show()
	{
		base.Show();
		s_instance = this;

		if (m_friendInfoController != null && m_friendInfoController.gameObject.activeSelf)
			m_friendInfoController.Hide();

		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
		if (string.IsNullOrEmpty(userInfo.User.guild_uuid))
		{
			m_SubController.Hide();
			m_nonSubController.Show();
		}
		else
		{
			m_nonSubController.Hide();

			// Only the master sees the join requests tab.
			E_GUILD_POSITION myPosition = E_GUILD_POSITION.NORMAL;
			if (userInfo.Guild != null && userInfo.Guild.master_name == userInfo.User.nickname)
				myPosition = E_GUILD_POSITION.MASTER;

			m_SubController.Show(myPosition);

			// The guild itself is fetched when the player is in one but it was not loaded yet.
			if (userInfo.Guild == null)
				m_SubController.GetGuildInfo();
		}
	}

	public override void Hide()
	{
		base.Hide();

		if (s_instance == this)
			s_instance = null;

		m_SubController.Hide();
		m_nonSubController.Hide();

		if (m_friendInfoController != null && m_friendInfoController.gameObject.activeSelf)
			m_friendInfoController.Hide();
	}
}
