/// <summary>
/// Sound table row (the FX and BGM tables share it): the sound tid and the resource row that
/// names its clip.
/// </summary>
[System.Serializable]
public class DTSoundInfo
{
	public int		_nTid;
	public int		_nResUid;		// : 리소스 Tid

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nResUid
	{
		get			{ return Base64.SecureInt(_nResUid); }
	}
}
