/*
 * Holds one serializable row giving a material item, how many of it are needed, and a cost made of
 * a category, a sub type and a value. The int fields other than _nTid are read through
 * Base64.SecureInt.
 */
using System;
using UnityEngine;

[Serializable]
public class DTEvolutionStoneComposeInfo
{
    public int _nTid;
    public int _nMaterialTid;                  // : 뽑기에 필요한 진화석 재료
    public int _nNeedMaterialCount;            // : 필요한 진화석 재료의 갯수

	/// <summary>
	/// The cost category has no property and is read as stored, unlike _costSubType and _costValue.
	/// </summary>
	public the_nine_define.E_CATEGORY_TYPE m_costType;
	public int _costSubType;
	public int _costValue;
	
	public int nTid
	{
		get
		{
			return _nTid;
		}
	}
	
	public int nMaterialTid
	{
		get
		{
			return Base64.SecureInt(_nMaterialTid);
		}
	}
	
	public int nNeedMaterialCount
	{
		get
		{
			return Base64.SecureInt(_nNeedMaterialCount);
		}
	}
	
	public int costSubType
	{
		get
		{
			return Base64.SecureInt(_costSubType);
		}
	}
	
	public int costValue
	{
		get
		{
			return Base64.SecureInt(_costValue);
		}
	}
}
