using UnityEngine;

/// <summary>
/// A town NPC. Picking it sends the player's character to it, and the dialog opens on arrival
/// (the character sends ShowNPCDialog by name when it gets within m_fTalkDistance). LobbyArea
/// volumes send OnEnterArea and OnExitArea by name.
/// </summary>
public abstract class NPCObject : PickableObject
{
	public float m_fTalkDistance = 2.0f;

	public abstract void ShowNPCDialog();

	public abstract void OnEnterArea(GameObject go);

	public abstract void OnExitArea(GameObject go);

	/// <summary>
	/// False while the NPC cannot be talked to.
	/// </summary>
	public abstract bool ActivePick();

	protected override void OnPick()
	{
		if (ActivePick() == false)
			return;

		Character character = (LobbySceneManager.GetClass() != null) ? LobbySceneManager.GetClass().m_char : null;
		if (character != null)
			character.RunTargetMove(gameObject, "ShowNPCDialog", m_fTalkDistance);
		else
			ShowNPCDialog();
	}
}
