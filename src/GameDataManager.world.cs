using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages;

/// <summary>
/// Contents times, event rewards, sounds, enum texts, clan grades and marks, colors, stone smash
/// rank rewards and the taboo word lists: their parsers and lookups.
/// </summary>
public partial class GameDataManager : MonoBehaviour
{
	#region DTContentInfo
	/// <summary>
	/// 7 columns: tid, content type, limit button state, limit menu state, limit message tid,
	/// limit message 2 tid, name tid.
	/// </summary>
	public void ParserDTContentInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTContentInfo info = new DTContentInfo();
			info._nTid = Value.GetInt(ref v[i++], false);
			info.m_eContentType = (E_CONTENT_TYPE)int.Parse(v[i++]);
			info.m_eLimitButtonState = (E_CONTENT_LIMIT_UI_STATE)int.Parse(v[i++]);
			info.m_eLimitMenuState = (E_CONTENT_LIMIT_UI_STATE)int.Parse(v[i++]);
			info._nLimitMessage = Value.GetInt(ref v[i++], true);
			info._nLimitMessage2 = Value.GetInt(ref v[i++], true);
			info._nNameTid = Value.GetInt(ref v[i++], true);

			m_listDTContentInfo.Add(info);
		}
	}

	/// <summary>
	/// The first row of this content type, or null.
	/// </summary>
	public DTContentInfo GetDTContentInfoByType(E_CONTENT_TYPE eContentType)
	{
		return m_listDTContentInfo.Find(info => info.m_eContentType == eContentType);
	}
	#endregion	// DTContentInfo

	#region DTContentsDayInfo, DTContentsTimeInfo
	/// <summary>
	/// 4 columns: tid, content type, day type (the day of the week, Sunday 0 to Saturday 6),
	/// contents time info tid.
	/// </summary>
	public void ParserDTContentsDayInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTContentsDayInfo info = new DTContentsDayInfo();
			info._nTid = Value.GetInt(ref v[i++], false);
			info.m_contentsType = (E_CONTENT_TYPE)int.Parse(v[i++]);
			info.m_dayType = (E_DAY_TYPE)int.Parse(v[i++]);
			info._nContentsTimeInfoTid = Value.GetInt(ref v[i++], true);

			m_listDTContentsDayInfo.Add(info);
		}
	}

	/// <summary>
	/// 7 columns: tid, 3 open hours, 3 close hours (window n runs from open n to close n; an unused
	/// window is 0,0). The hours stay plain because DTContentsTimeInfo.InContentTime compares them
	/// to the clock as they are.
	/// </summary>
	public void ParserDTContentsTimeInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTContentsTimeInfo info = new DTContentsTimeInfo();
			info._nTid = Value.GetInt(ref v[i++], true);

			info._openTimes = new int[3];
			for (int j = 0; j < info._openTimes.Length; j++)
				info._openTimes[j] = Value.GetInt(ref v[i++]);

			info._closeTimes = new int[3];
			for (int j = 0; j < info._closeTimes.Length; j++)
				info._closeTimes[j] = Value.GetInt(ref v[i++]);

			m_listDTContentsTimeInfo.Add(info);
		}
	}

	/// <summary>
	/// Whether the content is open now (device clock): one of its rows for today's day of the week
	/// has a time window holding the current hour. A content with no day rows at all has no time
	/// limit and is always open.
	/// </summary>
	public bool InContentsTime(E_CONTENT_TYPE eContentType)
	{
		E_DAY_TYPE eToday = (E_DAY_TYPE)(int)DateTime.Now.DayOfWeek;
		bool bTimeLimited = false;

		for (int i = 0; i < m_listDTContentsDayInfo.Count; i++)
		{
			DTContentsDayInfo info = m_listDTContentsDayInfo[i];
			if (info.m_contentsType != eContentType)
				continue;

			bTimeLimited = true;

			if (info.m_dayType != eToday)
				continue;

			DTContentsTimeInfo timeInfo = info.GetTimeInfo();
			if (timeInfo != null && timeInfo.InContentTime())
				return true;
		}

		return !bTimeLimited;
	}
	#endregion	// DTContentsDayInfo, DTContentsTimeInfo

	#region DTEventRewardInfo
	/// <summary>
	/// 4 columns: tid, category type, item tid, count. A repeated tid throws.
	/// </summary>
	public void ParserDTEventRewardInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTEventRewardInfo info = new DTEventRewardInfo();
			info._nTid = Value.GetInt(ref v[i++], false);
			info.m_eCategoryType = (E_CATEGORY_TYPE)int.Parse(v[i++]);
			info._nItemTid = Value.GetInt(ref v[i++], true);
			info._nCount = Value.GetInt(ref v[i++], true);

			m_dicEventRewardInfo.Add(info.nTid, info);
		}
	}

	public DTEventRewardInfo GetDTEventRewardInfo(int nTid)
	{
		DTEventRewardInfo info;
		m_dicEventRewardInfo.TryGetValue(nTid, out info);
		return info;
	}
	#endregion	// DTEventRewardInfo

	#region DTEnumTextInfo
	/// <summary>
	/// 4 columns: tid, category (the enum's type name), sub category (the member's name), text
	/// tid. Keyed by "category.subcategory", as GetEnumText looks them up; a repeated key throws.
	/// </summary>
	public void ParserDTEnumTextInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTEnumTextInfo info = new DTEnumTextInfo();
			info.m_tid = Value.GetInt(ref v[i++]);
			info.m_strCategory = Value.GetString(ref v[i++]);
			info.m_strSubCategory = Value.GetString(ref v[i++]);
			info.m_textTid = Value.GetInt(ref v[i++]);

			m_dicEnumTextInfo.Add(info.m_strCategory + "." + info.m_strSubCategory, info);
		}
	}
	#endregion	// DTEnumTextInfo

	#region DTSoundInfo
	/// <summary>
	/// The BGM table (DTBgmSoundInfo): 2 columns, sound tid and resource tid of the clip.
	/// SoundBGMManager reads the bundle name through the third row.
	/// </summary>
	public void ParserDTBgmSoundInfo(object obj)
	{
		ParserDTSoundInfo(obj, m_listDTBgmSoundInfo);
	}

	/// <summary>
	/// The FX table (DTFxSoundInfo): 2 columns, sound tid and resource tid of the clip.
	/// SoundFXManager reads the bundle name through the first row.
	/// </summary>
	public void ParserDTFxSoundInfo(object obj)
	{
		ParserDTSoundInfo(obj, m_listDTFxSoundInfo);
	}

	void ParserDTSoundInfo(object obj, List<DTSoundInfo> listSound)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTSoundInfo info = new DTSoundInfo();
			info._nTid = Value.GetInt(ref v[i++], false);
			info._nResUid = Value.GetInt(ref v[i++], true);

			listSound.Add(info);
		}
	}
	#endregion	// DTSoundInfo

	#region DTClanGrade
	/// <summary>
	/// 3 columns: grade, money type, cost.
	/// </summary>
	public void ParserDTClanGrade(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTClanGrade info = new DTClanGrade();
			info._nGrade = Value.GetInt(ref v[i++]);
			info.m_nMoneyType01 = (E_MONEY_TYPE)int.Parse(v[i++]);
			info._nCostValue01 = Value.GetInt(ref v[i++], true);

			m_listDTClanGrade.Add(info);
		}
	}

	public DTClanGrade GetDTClanGrade(int nGrade)
	{
		return m_listDTClanGrade.Find(info => info._nGrade == nGrade);
	}
	#endregion	// DTClanGrade

	#region DTClanConnectReward
	/// <summary>
	/// 3 columns: attendance reward step, money type, value.
	/// </summary>
	public void ParserDTClanConnectReward(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTClanConnectReward info = new DTClanConnectReward();
			info._nStep = Value.GetInt(ref v[i++]);
			info.m_moneyType = (E_MONEY_TYPE)int.Parse(v[i++]);
			info._nValue = Value.GetInt(ref v[i++], true);

			m_listDTClanConnectReward.Add(info);
		}
	}

	public DTClanConnectReward GetDTClanConnectReward(int nStep)
	{
		return m_listDTClanConnectReward.Find(info => info._nStep == nStep);
	}
	#endregion	// DTClanConnectReward

	#region DTClanMark
	/// <summary>
	/// 4 columns: tid, type (1 main, 2 background, tinted with the emblem color, 3 outline), icon
	/// atlas resource tid, icon name. Each part keeps to its band of tids (main 11-99, background
	/// 1100-9900, outline 110000-990000, background = outline / 100), as the emblem id is their sum.
	/// </summary>
	public void ParserDTClanMark(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTClanMark info = new DTClanMark();
			info._nTid = Value.GetInt(ref v[i++]);
			info._nType = Value.GetInt(ref v[i++], true);
			info._nIconAtlasResTid = Value.GetInt(ref v[i++], true);
			info._nIconName = Value.GetString(ref v[i++], true);

			m_listDTClanMark.Add(info);
		}
	}

	public DTClanMark GetDTClanMarkInfo(int nTid)
	{
		return m_listDTClanMark.Find(info => info._nTid == nTid);
	}

	/// <summary>
	/// The tid of a random mark of this type other than nExceptTid (0 excludes none); 0 when there
	/// is none.
	/// </summary>
	public int RandomSybolID(int nType, int nExceptTid)
	{
		List<int> listTid = new List<int>();
		for (int i = 0; i < m_listDTClanMark.Count; i++)
		{
			DTClanMark info = m_listDTClanMark[i];
			if (info.nType == nType && info._nTid != nExceptTid)
				listTid.Add(info._nTid);
		}

		if (listTid.Count == 0)
			return 0;

		return listTid[UnityEngine.Random.Range(0, listTid.Count)];
	}
	#endregion	// DTClanMark

	#region DTColorRGB
	/// <summary>
	/// 4 columns: tid, red, green, blue (0-255). A repeated tid throws.
	/// </summary>
	public void ParserDTColorRGB(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTColorRGB info = new DTColorRGB();
			info._nTid = Value.GetInt(ref v[i++]);
			info._nRed = Value.GetInt(ref v[i++]);
			info._nGreen = Value.GetInt(ref v[i++]);
			info._nBlue = Value.GetInt(ref v[i++]);

			m_dicColorRGB.Add(info._nTid, new List<int>() { info._nRed, info._nGreen, info._nBlue });
			m_listDTColorRgm.Add(info);
		}
	}

	/// <summary>
	/// Red, green and blue of the color, or null for an unknown tid.
	/// </summary>
	public List<int> GetColorRGB(int nTid)
	{
		List<int> rgb;
		m_dicColorRGB.TryGetValue(nTid, out rgb);
		return rgb;
	}

	/// <summary>
	/// The tid of a random color row; 0 when the table is empty.
	/// </summary>
	public int RandomColorTid()
	{
		if (m_listDTColorRgm.Count == 0)
			return 0;

		return m_listDTColorRgm[UnityEngine.Random.Range(0, m_listDTColorRgm.Count)]._nTid;
	}
	#endregion	// DTColorRGB

	#region DTStoneSmashRewardRankInfo
	/// <summary>
	/// 8 columns: rank min, rank max, 2 reward categories, 2 reward tids, 2 reward values (the
	/// rank reward slot shows two rewards; category 0 is an empty slot).
	/// </summary>
	public void ParserDTStoneSmashRewardRankInfo(object obj)
	{
		foreach (string[] v in TableRows(obj))
		{
			int i = 0;

			DTStoneSmashRewardRankInfo info = new DTStoneSmashRewardRankInfo();
			info._nRankRangeMin = Value.GetInt(ref v[i++], true);
			info._nRankRangeMax = Value.GetInt(ref v[i++], true);

			info.m_rewardCategoryType = new RewardCategoryType[2];
			for (int j = 0; j < info.m_rewardCategoryType.Length; j++)
				info.m_rewardCategoryType[j] = (RewardCategoryType)int.Parse(v[i++]);

			info._nRewardTids = new int[2];
			for (int j = 0; j < info._nRewardTids.Length; j++)
				info._nRewardTids[j] = Value.GetInt(ref v[i++], true);

			info._nRewardValues = new int[2];
			for (int j = 0; j < info._nRewardValues.Length; j++)
				info._nRewardValues[j] = Value.GetInt(ref v[i++], true);

			m_listDTStoneSmashRewardRankInfo.Add(info);
		}
	}
	#endregion	// DTStoneSmashRewardRankInfo

	#region Taboo Word
	/// <summary>
	/// Words that chat masks (TabooWord): one word a line in the first column. Each word is listed
	/// under its first letter (lower case) for the scans below.
	/// </summary>
	public void ParserTabooWord(object obj)
	{
		ParserTabooList(obj, m_listCharForword);
	}

	/// <summary>
	/// Words that names may not hold (TabooNickName), in the same layout as TabooWord.
	/// </summary>
	public void ParserTabooNickName(object obj)
	{
		ParserTabooList(obj, m_listCharForNickName);
	}

	void ParserTabooList(object obj, Dictionary<string, List<string>> dicCharForWord)
	{
		foreach (string[] v in TableRows(obj))
		{
			string strWord = Value.GetString(ref v[0]);
			if (strWord.Length == 0)
				continue;

			string strKey = strWord.Substring(0, 1).ToLowerInvariant();
			List<string> list;
			if (dicCharForWord.TryGetValue(strKey, out list) == false)
			{
				list = new List<string>();
				dicCharForWord.Add(strKey, list);
			}
			list.Add(strWord);
		}
	}

	/// <summary>
	/// Whether a name holds a taboo word of either list (name words and chat words), ignoring
	/// case.
	/// </summary>
	public bool isTabooWord(string strText)
	{
		if (string.IsNullOrEmpty(strText))
			return false;

		for (int i = 0; i < strText.Length; i++)
		{
			if (GetTabooWordLengthAt(strText, i, m_listCharForNickName) > 0)
				return true;

			if (GetTabooWordLengthAt(strText, i, m_listCharForword) > 0)
				return true;
		}

		return false;
	}

	/// <summary>
	/// The chat text with every taboo word (chat list, ignoring case) replaced by as many '*'.
	/// </summary>
	public string ConvertPureWord(string strText)
	{
		if (string.IsNullOrEmpty(strText))
			return strText;

		char[] result = strText.ToCharArray();
		for (int i = 0; i < strText.Length; i++)
		{
			int nLength = GetTabooWordLengthAt(strText, i, m_listCharForword);
			for (int j = 0; j < nLength; j++)
				result[i + j] = '*';
		}

		return new string(result);
	}

	/// <summary>
	/// Length of the longest taboo word that starts at nIndex, 0 when none does.
	/// </summary>
	int GetTabooWordLengthAt(string strText, int nIndex, Dictionary<string, List<string>> dicCharForWord)
	{
		List<string> list;
		if (dicCharForWord.TryGetValue(strText.Substring(nIndex, 1).ToLowerInvariant(), out list) == false)
			return 0;

		int nLength = 0;
		for (int i = 0; i < list.Count; i++)
		{
			string strWord = list[i];
			if (strWord.Length > nLength && strWord.Length <= strText.Length - nIndex
				&& string.Compare(strText, nIndex, strWord, 0, strWord.Length, StringComparison.OrdinalIgnoreCase) == 0)
			{
				nLength = strWord.Length;
			}
		}

		return nLength;
	}
	#endregion	// Taboo Word
}
