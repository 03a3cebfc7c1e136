using the_nine_messages_game;

public static class PbufUserExtensions
{
	/// <summary>
	/// The character whose char_id is my_character_idx, or null when the user has none with that
	/// id. A friend's user holds only the one character it was made with.
	/// </summary>
	public static PbufCharacter GetSelectedCharacter(this PbufUser user)
	{
		if (user == null)
			return null;

		return user.characters.Find((PbufCharacter character) => character.char_id == user.my_character_idx);
	}

	/// <summary>
	/// An account made without a nickname gets one on the title screen before it can play.
	/// </summary>
	public static bool HaveNickname(this PbufUser user)
	{
		return user != null && string.IsNullOrEmpty(user.nickname) == false;
	}
}
