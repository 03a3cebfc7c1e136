/// <summary>
/// Color row (GameDataManager.m_listDTColorRgm): the color tid and its red, green and blue
/// values (0-255), also kept as a list in GameDataManager.m_dicColorRGB.
/// </summary>
[System.Serializable]
public class DTColorRGB
{
	public int		_nTid;
	public int		_nRed;
	public int		_nGreen;
	public int		_nBlue;
}
