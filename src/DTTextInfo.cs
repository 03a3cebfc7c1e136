/// <summary>
/// One row of the game text table. The text parsers store the text plainly, and GetText reads it
/// back as it is.
/// </summary>
[System.Serializable]
public class DTTextInfo
{
	public string	m_strText;		// : 현재 언어의 텍스트
}
