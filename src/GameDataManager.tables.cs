using System;
using UnityEngine;

/// <summary>
/// The table lookups that the other parts and the game call.
/// </summary>
public partial class GameDataManager : MonoBehaviour
{
	/// <summary>
	/// Text cells write a line break as "\n"; it becomes a real one.
	/// </summary>
	string ReplaceCharacter(string strText)
	{
		return strText.Replace("\\n", "\n");
	}

	public DTContentsTimeInfo GetDTContentsTimeInfo(int nTid)
	{
		return m_listDTContentsTimeInfo.Find(info => info.nTid == nTid);
	}

	/// <summary>
	/// The text of an enum member: the enum text row whose category is the enum's name and whose
	/// sub category is the member's. string.Empty when there is none.
	/// </summary>
	public string GetEnumText(Enum value)
	{
		DTEnumTextInfo info;
		if (m_dicEnumTextInfo.TryGetValue(value.GetType().Name + "." + value, out info))
			return GetText(info.m_textTid);

		return string.Empty;
	}

	public DTSkillInfo GetDTSkillInfo(int nTid)
	{
		DTSkillInfo info;
		m_dicSkillInfo.TryGetValue(nTid, out info);
		return info;
	}
}
