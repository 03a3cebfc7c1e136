using System.Collections.Generic;

/// <summary>
/// One tutorial dialogue: the lines spoken in order, each with its portrait. Values are stored
/// plain; a dialogue text of 0 ends the talk.
/// </summary>
[System.Serializable]
public class DTBattleTutorialTalk
{
	[System.Serializable]
	public class CharacterAppearTalk
	{
		public int			_Dialogue_text;
		public int			_PortraitTextureTid;
		public int			_PortraitPos;
	}

	public int							_nTid;
	public List<CharacterAppearTalk>	_listAppearTalk = new List<CharacterAppearTalk>();
}
