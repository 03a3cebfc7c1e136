/// <summary>
/// Clan connection reward row (GameDataManager.m_listDTClanConnectReward). No file reads its
/// columns yet.
/// </summary>
[System.Serializable]
public class DTClanConnectReward
{
}
