/*
 * Holds one serializable event reward row, with item tid and count read through Base64.SecureInt,
 * and copies it into a DTRewardInfo.
 */
using System;
using UnityEngine;

[Serializable]
public class DTEventRewardInfo 
{
	public int _nTid;
	public the_nine_define.E_CATEGORY_TYPE m_eCategoryType;
	public int _nItemTid;
	public int _nCount;
	
	public int nTid
	{
		get
		{
			return _nTid;
		}
	}
	
	public int nItemTid
	{
		get
		{
			return Base64.SecureInt(_nItemTid);
		}
	}
	
	public int nCount
	{
		get
		{
			return Base64.SecureInt(_nCount);
		}
	}
	
	/// [DTRewardInfo로 변환하여 가져오기]
	public DTRewardInfo ConvertToDTRewardInfo()
	{
		// Copies the converted item tid and count, not the raw fields. The category type carries
		// over unchanged.
		return new DTRewardInfo()
		{
			m_CategoryType = this.m_eCategoryType,
			RewardItemTid = this.nItemTid,
			RewardItemCount = this.nCount
		};
	}
}
