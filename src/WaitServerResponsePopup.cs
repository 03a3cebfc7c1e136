using UnityEngine;

/// <summary>
/// Covers the screen, with a turning mark, while the title waits for loading or a server reply.
/// </summary>
public class WaitServerResponsePopup : SystemCommonPopupBase
{
	public UISprite spr_wait;

	/// <summary>Degrees per second the mark turns.</summary>
	[SerializeField] float m_fTurnSpeed = 360f;

	void Update()
	{
		spr_wait.transform.Rotate(0f, 0f, -m_fTurnSpeed * Time.unscaledDeltaTime);
	}
}
