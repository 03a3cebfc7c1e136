using UnityEngine;

/// <summary>
/// The card of another player met in town. Nothing here opens it; Init readies it closed.
/// </summary>
public class LobbyUserPopup : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(false);
	}
}
