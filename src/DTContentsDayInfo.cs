/*
 * Links a content type and a day type to a time-info id. GetTimeInfo passes that id through
 * Base64.SecureInt and then looks it up in GameDataManager.
 */
using UnityEngine;

[System.Serializable]
public class DTContentsDayInfo
{
	public int _nTid;
	public the_nine_define.E_CONTENT_TYPE m_contentsType;
	public the_nine_define.E_DAY_TYPE m_dayType;
	public int _nContentsTimeInfoTid;

	public int nTid
	{
		get
		{
			return _nTid;
		}
	}
	public int nContentsTimeInfoTid
	{
		get
		{
			return Base64.SecureInt(_nContentsTimeInfoTid);
		}
	}

    // Extension.
    public DTContentsTimeInfo GetTimeInfo()
    {
        return GameDataManager.GetClass().GetDTContentsTimeInfo(nContentsTimeInfoTid);
    }
}
