/*
 * Holds one serializable event table row. Every int field except _nTid is read through
 * Base64.SecureInt, and the two image-name strings through Base64.Decode. GetTitle and GetDesc
 * turn the converted title and description ids into text.
 */
using System;
using UnityEngine;

[Serializable]
public  class DTEventInfo 
{
	public int _nTid;
	/// <summary>
	/// The event type has no property and is read as stored.
	/// </summary>
	public the_nine_define.E_EVENT_TYPE m_eEventType;
	public int _nEventSubType;
    public int _nTitle;
    public int _nDesc;
	public int _nImageAtlasTid;
	public string _strImageName;
	public int _nAddImageAtlasTid;
	public string _strAddImageNmae;
	public int _nMailTypeTextTid;
	
	public int nTid
	{
		get
		{
			return _nTid;
		}
	}

	public int nEventSubType
	{
		get
		{
			return Base64.SecureInt(_nEventSubType);
		}
	}

    public int nTitle
    {
        get
        {
            return Base64.SecureInt(_nTitle);
        }
    }

    public int nDesc
    {
        get
        {
            return Base64.SecureInt(_nDesc);
        }
    }

	public int nImageAtlasTid
	{
		get
		{
			return Base64.SecureInt(_nImageAtlasTid);
		}
	}

	public string strImageName
	{
		get
		{
			return Base64.Decode(_strImageName);
		}
	}

	public int nAddImageAtlasTid
	{
		get
		{
			return Base64.SecureInt(_nAddImageAtlasTid);
		}
	}

	public string strAddImageNmae
	{
		get
		{
			return Base64.Decode(_strAddImageNmae);
		}
	}
	
	public int nMailTypeTextTid
	{
		get
		{
			return Base64.SecureInt(_nMailTypeTextTid);
		}
	}

    /// <summary>
    /// Gets the GameDataManager instance on each call and passes the converted nTitle to GetText;
    /// GetDesc does the same with nDesc.
    /// </summary>
    public string GetTitle()
    {
        GameDataManager pGDM = GameDataManager.GetClass();

        return pGDM.GetText(nTitle);
    }

    public string GetDesc()
    {
        GameDataManager pGDM = GameDataManager.GetClass();

        return pGDM.GetText(nDesc);
    }
}
