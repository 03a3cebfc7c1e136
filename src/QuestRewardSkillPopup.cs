using UnityEngine;

/// <summary>
/// The skill a completed quest gave the player's class. Nothing here opens it; Init readies it
/// closed.
/// </summary>
public class QuestRewardSkillPopup : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(false);
	}
}
