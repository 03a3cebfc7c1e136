/// <summary>
/// Stone smash note speed table row. No file reads a member of it yet.
/// </summary>
[System.Serializable]
public class DTStoneSmashNoteSpeedInfo
{
}
