/*
 * Holds one defense-stage table row: town and scene resource ids, ticket cost, target monster,
 * wave, reward, combat point and the normal and boss music ids. Every int getter except nTid
 * returns its field after Base64.SecureInt. The enums m_ticketType and m_gameLevel have no getter
 * and are read directly.
 */
using UnityEngine;

[System.Serializable]
public class DTDefenseStageInfo
{
	public int _nTid;
	public int _nTidName;
	public int _nResTidForScene;
	public int _nTownTid;
	public the_nine_define.E_TICKET_TYPE m_ticketType;
	public int _nTicketCount;
	public int _nDefenseTargetMonsterTid;
	public the_nine_define.E_DEFENSE_STAGE_LEVEL m_gameLevel;
	public int _nRaidBattleWaveTid;
	public int _nStageRewardTid;
	public int _nCombatPoint;
	public int _nBgmTidForNormal;
	public int _nBgmTidForBoss;

	/// <summary>
	/// nTid skips Base64.SecureInt and returns the stored field as it is.
	/// </summary>
	public int nTid
	{
		get
		{
			return _nTid;
		}
	}
	public int nTidName
	{
		get
		{
			return Base64.SecureInt(_nTidName);
		}
	}
	public int nResTidForScene
	{
		get
		{
			return Base64.SecureInt(_nResTidForScene);
		}
	}
	public int nTownTid
	{
		get
		{
			return Base64.SecureInt(_nTownTid);
		}
	}
	public int nTicketCount
	{
		get
		{
			return Base64.SecureInt(_nTicketCount);
		}
	}
	public int nDefenseTargetMonsterTid
	{
		get
		{
			return Base64.SecureInt(_nDefenseTargetMonsterTid);
		}
	}
	public int nRaidBattleWaveTid
	{
		get
		{
			return Base64.SecureInt(_nRaidBattleWaveTid);
		}
	}
	public int nStageRewardTid
	{
		get
		{
			return Base64.SecureInt(_nStageRewardTid);
		}
	}
	public int nCombatPoint
	{
		get
		{
			return Base64.SecureInt(_nCombatPoint);
		}
	}
	public int nBgmTidForNormal
	{
		get
		{
			return Base64.SecureInt(_nBgmTidForNormal);
		}
	}
	public int nBgmTidForBoss
	{
		get
		{
			return Base64.SecureInt(_nBgmTidForBoss);
		}
	}
	// Extension
	public string GetName()
	{
		// The name comes from the nTidName getter's result, not from the raw _nTidName field.
		return GameDataManager.GetClass().GetText(nTidName);
	}
}
