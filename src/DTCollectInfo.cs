/// <summary>
/// Collection row keyed by tid (GameDataManager.m_listDTCollectInfo). No file reads its columns
/// yet.
/// </summary>
[System.Serializable]
public class DTCollectInfo
{
}
