/// <summary>
/// Collection row: what an open-field collect object plays while it is gathered.
/// </summary>
[System.Serializable]
public class DTCollectInfo
{
	public int _nTid;
	public int _nCollectMotionType;

	public int nTid
	{
		get			{ return Base64.SecureInt(_nTid); }
	}

	/// <summary>
	/// 1 plays the first collecting motion, any other value the second.
	/// </summary>
	public int nCollectMotionType
	{
		get			{ return Base64.SecureInt(_nCollectMotionType); }
	}
}
