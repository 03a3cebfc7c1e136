/*
 * Holds one consumable-item table row as serialized public fields. Each value is read through a
 * getter or indexed accessor, which passes the stored field through Base64.SecureInt,
 * Base64.GetSecureFloat or Base64.Decode before returning it. Enum fields and m_bSellEnable have
 * no getter and are read directly. GetItemName and GetDesc feed those getter results into
 * GameDataManager's text lookup.
 */
using UnityEngine;

/// <summary>
/// 변수 이름 및 타입이 "반드시" <ConsumeItemTableData>와 일치하도록 구현한다.
/// </summary>
[System.Serializable]
public class DTConsumeItemInfo
{
	public int _nTid;
	public int _nTidForName;
	public the_nine_define.E_CONSUME_ITEM_TYPE m_itemType;
	public int _nItemSubType;
	public the_nine_define.E_ITEM_GRADE m_grade;
	public int _nStackAmount;
	public the_nine_define.E_ITEM_USE_CONDITION m_usePossibleType;
	public int _nUsePossibleTid;
	public int _nUsePossibleValue;
	public the_nine_define.E_ITEM_USE_TYPE[] m_useTypes;
	public int[] _nUseTypeTargetTids;
	public int[] _nUseTypeTids;
	/// <summary>
	/// The use-type values are stored as strings and only become floats when read through
	/// GetfUseTypeValues.
	/// </summary>
	public string[] _fUseTypeValues;
	public bool m_bSellEnable;
	public int _nSellPrice;
	public int _nIconAtlasId;
	public string _strIconName;
	public int _nDescTid;

	/// <summary>
	/// Unlike every other numeric getter in this class, nTid returns the field unchanged.
	/// </summary>
	public int nTid
	{
		get
		{
			return _nTid;
		}
	}
	public int nTidForName
	{
		get
		{
			return Base64.SecureInt(_nTidForName);
		}
	}
	public int nItemSubType
	{
		get
		{
			return Base64.SecureInt(_nItemSubType);
		}
	}
	public int nStackAmount
	{
		get
		{
			return Base64.SecureInt(_nStackAmount);
		}
	}
	public int nUsePossibleTid
	{
		get
		{
			return Base64.SecureInt(_nUsePossibleTid);
		}
	}
	public int nUsePossibleValue
	{
		get
		{
			return Base64.SecureInt(_nUsePossibleValue);
		}
	}
	/// <summary>
	/// None of the three indexed accessors checks bounds, so an index past the array length throws.
	/// Each array is read on its own, and nothing here ties their lengths together.
	/// </summary>
	public int GetnUseTypeTargetTids(int index)
	{
		return Base64.SecureInt(_nUseTypeTargetTids[index]);
	}
	public int GetnUseTypeTids(int index)
	{
		return Base64.SecureInt(_nUseTypeTids[index]);
	}
	public float GetfUseTypeValues(int index)
	{
		return Base64.GetSecureFloat(_fUseTypeValues[index]);
	}
	public int nSellPrice
	{
		get
		{
			return Base64.SecureInt(_nSellPrice);
		}
	}
	public int nIconAtlasId
	{
		get
		{
			return Base64.SecureInt(_nIconAtlasId);
		}
	}
	public string strIconName
	{
		get
		{
			return Base64.Decode(_strIconName);
		}
	}
	public int nDescTid
	{
		get
		{
			return Base64.SecureInt(_nDescTid);
		}
	}
	// Extension
	public string GetItemName()
	{
		return GameDataManager.GetClass().GetText(nTidForName);
	}

	public string GetDesc()
	{
		return GameDataManager.GetClass().GetText(nDescTid);
	}

}
