/*
 * Overwrites a soul stone's level and exp in place with the given pair.
 */
using the_nine_messages_game_account;

public static class PbufSoulStoneExtensions
{
	public static void UpdateSoulStone(this PbufSoulStone soulStone, int level, int exp)
	{
		soulStone.level = level;
		soulStone.exp = exp;
	}
}
