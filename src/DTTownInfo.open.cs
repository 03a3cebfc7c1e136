/// <summary>
/// The town's entry limit, checked against the selected character.
/// </summary>
public partial class DTTownInfo
{
	/// <summary>
	/// The limit is checked against the selected character: a level limit needs that level, a
	/// stage limit needs that stage cleared. Any other limit type leaves the town open.
	/// </summary>
	public bool TownIsOpen()
	{
		var character = MainGameManager.GetClass().GetSelectedCharacter();

		switch (m_limitType)
		{
		case the_nine_define.E_BASIC_LIMIT_TYPE.LEVEL:
			return character != null && character.level >= _nLimitValue;
		case the_nine_define.E_BASIC_LIMIT_TYPE.STAGE_CLEAR:
			return character != null && character.IsClearStage(_nLimitValue);
		}

		return true;
	}
}
