using UnityEngine;
using the_nine_messages_game_guild;

/// <summary>
/// The first tab of the guild member screen: the guild's name and master, the player's own grade and
/// guild points, the daily attendance check, which refreshes the guild when it goes through, and the
/// attendance rewards, and the member's leaving of the guild, after which the guild screen shows the
/// no-guild view.
/// </summary>
public class GuildInfoController : MonoBehaviour
{
	public UILabel m_lblGuildName;
	public UILabel m_lblMasterName;
	public UILabel m_lblMyGrade;
	public UILabel m_lblMyPoint;
	public CButton m_btnAttendance;
	public GameObject obj_newAttendance;
	// the attendance rewards, a button per step (index + 1), and the popup that shows one taken
	public CButton[] m_btnRewards;
	public GuildRewardPopup m_rewardPopup;
	public CButton m_btnWithdraw;

	public void Init()
	{
		if (m_btnAttendance != null)
			m_btnAttendance.m_btnFun = OnAttendance;

		for (int i = 0; m_btnRewards != null && i < m_btnRewards.Length; i++)
		{
			int nStep = i + 1;
			m_btnRewards[i].m_btnFun = () => OnReward(nStep);
		}

		if (m_btnWithdraw != null)
			m_btnWithdraw.m_btnFun = OnWithdraw;
	}

	/// <summary>
	/// Redraws from the guild data held in the player's info; the tab's visibility is left to the
	/// member screen.
	/// </summary>
	public void Show()
	{
		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
		PbufGuild guild = userInfo.Guild;
		PbufGuildMember myInfo = userInfo.GuilMemberInfoMine;

		SetText(m_lblGuildName, (guild != null && guild.info != null) ? guild.info.name : userInfo.User.guild);
		SetText(m_lblMasterName, (guild != null) ? guild.master_name : string.Empty);
		SetText(m_lblMyGrade, (myInfo != null) ? myInfo.grade.ToString() : string.Empty);
		SetText(m_lblMyPoint, (myInfo != null) ? UtilityEx.SetCountComma(myInfo.point) : string.Empty);

		if (obj_newAttendance != null)
			obj_newAttendance.SetActive(MainGameManager.GetClass().isAbleGetGuildAttendanceReward());
	}

	void OnAttendance()
	{
		string strGuildUid = MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid;
		if (string.IsNullOrEmpty(strGuildUid))
			return;

		Singleton<IFunNetworkManager>.Instance.RequestGuildAttendance(strGuildUid, RecvGuildAttendance);
	}

	void RecvGuildAttendance(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		// The guild info reply redraws this tab with the new points.
		GuildSubsciberController subController = GetComponentInParent<GuildSubsciberController>();
		if (subController != null)
			subController.GetGuildInfo();
	}

	void OnReward(int nStep)
	{
		string strGuildUid = MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid;
		if (string.IsNullOrEmpty(strGuildUid))
			return;

		Singleton<IFunNetworkManager>.Instance.RequestGuildAttendanceReward(strGuildUid, nStep, RecvGuildAttendanceReward);
	}

	/// <summary>
	/// The reply carries the money's new total; the popup shows what was added.
	/// </summary>
	void RecvGuildAttendanceReward(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResGuildAttendanceReward res = reqIFun.m_objRecv as ResGuildAttendanceReward;
		if (res.result != the_nine_messages_result.E_PROTO_RESULT.OK || res.money == null)
			return;

		int nBefore = MainGameManager.GetClass().GetMoney(res.money.type);
		MainGameManager.GetClass().UpdateMoney(res.money);
		LobbySubTopBarController.GetClass().UpdateMoney();

		int nGain = MainGameManager.GetClass().GetMoney(res.money.type) - nBefore;
		Debug.Log("GuildInfoController: reward " + res.money.type + " +" + nGain);
		if (m_rewardPopup != null)
			m_rewardPopup.Show(res.money, nGain, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000927), null);
	}

	void OnWithdraw()
	{
		string strGuildUid = MainGameManager.GetClass().NetUserInfoMine.User.guild_uuid;
		if (string.IsNullOrEmpty(strGuildUid))
			return;

		Singleton<IFunNetworkManager>.Instance.RequestGuildWithdraw(strGuildUid, RecvGuildWithdraw);
	}

	/// <summary>
	/// Out of the guild: its data goes as a banish clears it, with the name, and its chat channel.
	/// </summary>
	void RecvGuildWithdraw(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResGuildWithdraw res = reqIFun.m_objRecv as ResGuildWithdraw;
		if (res.result != the_nine_messages_result.E_PROTO_RESULT.OK)
			return;

		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;
		userInfo.Guild = null;
		userInfo.GuilMemberInfoMine = null;
		userInfo.User.guild_uuid = userInfo.User.guild = string.Empty;
		MainGameManager.GetClass().SetUserCharacterName();
		Singleton<ChatManager>.Instance.LeaveGuildChannel();

		if (GuildController.GetClass() != null)
			GuildController.GetClass().Show();
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}
}
