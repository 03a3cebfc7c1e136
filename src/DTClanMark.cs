/// <summary>
/// One clan emblem part. nType tells the part (main, background, outline or color); nIconName is
/// the sprite name in the atlas nIconAtlasResTid.
/// </summary>
[System.Serializable]
public class DTClanMark
{
	public int			_nTid;				// : part tid (main 11.., background 1100.., outline 110000..)
	public int			_nType;
	public int			_nIconAtlasResTid;
	public string		_nIconName;

	public int nType
	{
		get			{ return Base64.SecureInt(_nType); }
	}

	public int nIconAtlasResTid
	{
		get			{ return Base64.SecureInt(_nIconAtlasResTid); }
	}

	public string nIconName
	{
		get			{ return Base64.Decode(_nIconName); }
	}
}
