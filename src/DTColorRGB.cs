/// <summary>
/// Color row (GameDataManager.m_listDTColorRgm); the colors are looked up through
/// GameDataManager.m_dicColorRGB. No file reads its columns yet.
/// </summary>
[System.Serializable]
public class DTColorRGB
{
}
