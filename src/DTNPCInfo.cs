using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// NPC table row. Text, sound and resource ids are kept encoded; the Get methods decode them and
/// look the text up in the game text table.
/// </summary>
[Serializable]
public class DTNPCInfo
{
	public int _nTid;
	public int _nNameTid;
	public E_NPC_TYPE m_eNPCType;
	public E_NPC_TYPE2 m_eNPCType2;
	public int _nContentsNameTid;

	/// <summary>
	/// Five slots; NONE marks an empty one and ALL a slot open to everyone.
	/// </summary>
	public E_CONTENT_TYPE[] m_contentsType;

	public List<int> m_nTownTids = new List<int>();
	public int[] m_nOpenFieldStageGroup;

	public int _nSoundFXTid;
	public int _nJobMenuTextTid;

	public int _nTalkPositive;
	public int _nTalkNagative01;
	public int _nTalkNagative02;
	public int _nTalkNagative03;

	/// <summary>
	/// Ten encoded text ids, empty slots (0) included.
	/// </summary>
	public List<int> m_listMessageBallonTextTids = new List<int>();

	public int _nResourceTid;
	public Vector3 m_npcScaleValue;

	public int _nPortraitResTid;
	public string _fPortraitScale;
	public string _fPortraitX;

	public List<int> m_listPositiveSoundFx = new List<int>();
	public List<int> m_listNagativeSoundFx = new List<int>();

	public int nTid
	{
		get			{ return _nTid; }
	}

	public float fPortraitScale
	{
		get			{ return Base64.GetSecureFloat(_fPortraitScale); }
	}

	public float fPortraitX
	{
		get			{ return Base64.GetSecureFloat(_fPortraitX); }
	}

	public string GetName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nNameTid));
	}

	public string GetContentsName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nContentsNameTid));
	}

	public string GetJobMenuText()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nJobMenuTextTid));
	}

	public string GetPositiveMent()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTalkPositive));
	}

	public string GetNagativeMent01()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTalkNagative01));
	}

	public string GetNagativeMent03()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nTalkNagative03));
	}

	/// <summary>
	/// True when any content slot holds a type other than NONE or ALL.
	/// </summary>
	public bool HaveContentLimit()
	{
		if (m_contentsType == null)
			return false;

		for (int i = 0; i < m_contentsType.Length; i++)
		{
			if (m_contentsType[i] != E_CONTENT_TYPE.NONE && m_contentsType[i] != E_CONTENT_TYPE.ALL)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when at least one balloon slot holds a text id.
	/// </summary>
	public bool HaveMessageBallonText()
	{
		for (int i = 0; i < m_listMessageBallonTextTids.Count; i++)
		{
			if (Base64.SecureInt(m_listMessageBallonTextTids[i]) != 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// One of the filled balloon texts, picked at random; empty when none is set.
	/// </summary>
	public string GetRandomMessageBallonText()
	{
		List<int> listTids = new List<int>();
		for (int i = 0; i < m_listMessageBallonTextTids.Count; i++)
		{
			int nTextTid = Base64.SecureInt(m_listMessageBallonTextTids[i]);
			if (nTextTid != 0)
				listTids.Add(nTextTid);
		}

		if (listTids.Count == 0)
			return string.Empty;

		return GameDataManager.GetClass().GetText(listTids[UnityEngine.Random.Range(0, listTids.Count)]);
	}

	/// <summary>
	/// A sound id picked at random from the set positive voices; 0 when there is none.
	/// </summary>
	public int GetRandomPositiveSound()
	{
		return GetRandomSound(m_listPositiveSoundFx);
	}

	/// <summary>
	/// A sound id picked at random from the set negative voices; 0 when there is none.
	/// </summary>
	public int GetRandomNagativeSound()
	{
		return GetRandomSound(m_listNagativeSoundFx);
	}

	int GetRandomSound(List<int> listSoundFx)
	{
		// The parser's zero check runs on encoded values, so empty slots can still be listed.
		List<int> listIds = new List<int>();
		for (int i = 0; i < listSoundFx.Count; i++)
		{
			int nSoundId = Base64.SecureInt(listSoundFx[i]);
			if (nSoundId != 0)
				listIds.Add(nSoundId);
		}

		if (listIds.Count == 0)
			return 0;

		return listIds[UnityEngine.Random.Range(0, listIds.Count)];
	}

	/// <summary>
	/// Loads the portrait named by the resource table, from Resources in local mode and from its
	/// asset bundle otherwise. Null when the entry or the texture is missing.
	/// </summary>
	public Texture GetPortraitTexture()
	{
		int nResTid = Base64.SecureInt(_nPortraitResTid);
		DTResourcesInfo info = GameDataManager.GetClass().GetDTResourcesInfo(nResTid);
		if (info == null)
			return null;

		if (MainGameManager.GetClass().m_bLocalResLoadMode)
			return Resources.Load(info.GetResourceFullPath()) as Texture;

		return AssetBundleManager.GetClass().LoadObj(info.StrAsserBundlName, info.StrFileName) as Texture;
	}
}
