using UnityEngine;

/// <summary>
/// Skill base table row. No file reads a member of it yet.
/// </summary>
[System.Serializable]
public class DTSkillbaseInfo
{
}
