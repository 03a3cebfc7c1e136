/*
 * Holds one AI party raid stage row as public serializable fields and reads it back through
 * read-only properties; most numbers go through Base64.SecureInt or Base64.GetSecureFloat on every
 * read, and nothing decoded is cached.
 */
using UnityEngine;

/// <summary>
/// Serializable lets the fields be filled from serialized data; the properties have no setters, so
/// values come in only through the fields.
/// </summary>
[System.Serializable]
public class DTAiPartyRaidStageInfo
{
	/// <summary>
	/// The tid is stored plain; the other ints are encoded and read through their properties.
	/// </summary>
	public int									_nTid;
	public int									_nTidName;
	public int									_nResTidForScene;
	/// <summary>
	/// The enum fields have no property and are read as stored.
	/// </summary>
	public the_nine_define.E_GAME_TICKET_TYPE	m_ticketType;
	public int									_nTicketCount;
	public the_nine_define.E_BOJU_TYPE			m_dungeonType;
	public int									_nGroupIndex;
	public the_nine_define.E_DAY_TYPE			m_nOpenDay;
	public the_nine_define.E_PARTY_RAID_LEVEL	m_nlevel;
	public int									_nAiPartyRaidBattleWaveTid;
	public int									_nClearRewardTableTid;
	public int									_nAdviceAttack;
	public int									_nAdviceDefence;
	public int									_nBgmTidForNormal;
	public int									_nBgmTidForBoss;

	// Boss preview placement in the raid lobby, kept as encoded floats.
	public string								_nBossPreviewScale;
	/// <summary>
	/// Each coordinate is its own string and is decoded separately.
	/// </summary>
	public string								_nBossPreviewPositionX;
	public string								_nBossPreviewPositionY;
	public string								_nBossPreviewPositionZ;
	public string								_nBossPreviewRotationX;
	public string								_nBossPreviewRotationY;
	public string								_nBossPreviewRotationZ;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nTidName
	{
		// Decoded again on every get.
		get			{ return Base64.SecureInt(_nTidName); }
	}

	public int nTicketCount
	{
		get			{ return Base64.SecureInt(_nTicketCount); }
	}

	public int nGroupIndex
	{
		get			{ return Base64.SecureInt(_nGroupIndex); }
	}

	public int nAiPartyRaidBattleWaveTid
	{
		get			{ return Base64.SecureInt(_nAiPartyRaidBattleWaveTid); }
	}

	public int nClearRewardTableTid
	{
		get			{ return Base64.SecureInt(_nClearRewardTableTid); }
	}

	public int nAdviceAttack
	{
		get			{ return Base64.SecureInt(_nAdviceAttack); }
	}

	public int nAdviceDefence
	{
		get			{ return Base64.SecureInt(_nAdviceDefence); }
	}

	public int nBgmTidForBoss
	{
		get			{ return Base64.SecureInt(_nBgmTidForBoss); }
	}

	public float nBossPreviewScale
	{
		get			{ return Base64.GetSecureFloat(_nBossPreviewScale); }
	}

	/// <summary>
	/// X, Y and Z are each decoded on the call, so every call builds a new Vector3.
	/// </summary>
	public Vector3 GetBossPreviewPosition()
	{
		return new Vector3(Base64.GetSecureFloat(_nBossPreviewPositionX),
						   Base64.GetSecureFloat(_nBossPreviewPositionY),
						   Base64.GetSecureFloat(_nBossPreviewPositionZ));
	}

	/// <summary>
	/// Euler angles in degrees, as the preview's localEulerAngles takes them.
	/// </summary>
	public Vector3 GetBossPreviewRotation()
	{
		// Same per-axis decoding as the position, in X, Y, Z order.
		return new Vector3(Base64.GetSecureFloat(_nBossPreviewRotationX),
						   Base64.GetSecureFloat(_nBossPreviewRotationY),
						   Base64.GetSecureFloat(_nBossPreviewRotationZ));
	}
}
