/// <summary>
/// Super armour row of a character type (GameDataManager.m_dicDTCharSubSuperArmourInfo). No file
/// reads its columns yet.
/// </summary>
[System.Serializable]
public class DTCharSubSuperArmourInfo
{
}
