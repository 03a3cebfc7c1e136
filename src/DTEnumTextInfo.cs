using UnityEngine;

/// <summary>
/// 변수 이름 및 타입이 "반드시" <EnumTextTableData>와 일치하도록 구현한다.
/// </summary>
[System.Serializable]
public class DTEnumTextInfo
{
	/// <summary>
	/// These fields are plain and must keep the names and types of EnumTextTableData.
	/// </summary>
	public int m_tid;
	public string m_strCategory;
	public string m_strSubCategory;
	public int m_textTid;
}
