/// <summary>
/// Stone smash skill note table row. No file reads a member of it yet.
/// </summary>
[System.Serializable]
public class DTStoneSmashSkillNoteInfo
{
}
