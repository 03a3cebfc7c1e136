/*
 * Holds one content-table row. Its limit-message and name ids pass through Base64.SecureInt before
 * use, and the two message ids are turned into display text through GameDataManager. nTid is
 * returned unchanged.
 */
using UnityEngine;


[System.Serializable]
public class DTContentInfo {

	public int _nTid;
	public the_nine_define.E_CONTENT_TYPE m_eContentType;
	public E_CONTENT_LIMIT_UI_STATE m_eLimitButtonState;
	public E_CONTENT_LIMIT_UI_STATE m_eLimitMenuState;
	public int _nLimitMessage;
	public int _nLimitMessage2;
	public int _nNameTid;
	public int nTid
	{
		get
		{
			return _nTid;
		}
	}
	public int nLimitMessage
	{
		get
		{
			return Base64.SecureInt(_nLimitMessage);
		}
	}
	public int nLimitMessage2
	{
		get
		{
			return Base64.SecureInt(_nLimitMessage2);
		}
	}
	public int nNameTid
	{
		get
		{
			return Base64.SecureInt(_nNameTid);
		}
	}
	/// <summary>
	/// Both message helpers look up the getter's value, not the raw field.
	/// </summary>
	public string GetLImitMessage()
	{
		return GameDataManager.GetClass().GetText(nLimitMessage);
	}

	public string GetLImitMessage2()
	{
		return GameDataManager.GetClass().GetText(nLimitMessage2);
	}
}
