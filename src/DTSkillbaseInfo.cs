/// <summary>
/// The base of the skill table row (DTSkillInfo derives from it): what GetSkillInfo returns. No
/// file reads a member of it yet.
/// </summary>
[System.Serializable]
public class DTSkillbaseInfo
{
}
