/// <summary>
/// Talk table row, kept in lists by talk group. No file reads a member of it yet.
/// </summary>
[System.Serializable]
public class DTTalkInfo
{
}
