using the_nine_messages_game;
using the_nine_messages_game_guild;

/// <summary>
/// A user as the server sends it: the account with its characters, the account inventory and the
/// guild. The signed-in user's copy is MainGameManager.NetUserInfoMine; friends' copies are made
/// by MainGameManager.CreateFriendUserInfo.
/// </summary>
public class NetUserInfo
{
	public PbufUser User = new PbufUser();
	public PbufAccountInven Inven = new PbufAccountInven();

	// Null while the user belongs to no guild.
	public PbufGuild Guild = null;
	public PbufGuildMember GuilMemberInfoMine = null;
}
