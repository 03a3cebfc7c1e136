using UnityEngine;

/// <summary>
/// Lobby touch input on the 3D view: a one-finger drag turns the camera around the player.
/// SetPause stops it while the camera is being directed (the shot on entering town).
/// </summary>
public class CustomInputController : MonoBehaviour
{
	static CustomInputController s_instance;

	// degrees per unit of pointer movement
	public float m_fRotateSpeed = 3.0f;

	bool m_bPause = false;

	/// <summary>
	/// Found in the scene on first use, or made on an object of its own when the scene has none.
	/// </summary>
	public static CustomInputController GetClass()
	{
		if (s_instance == null)
			s_instance = FindObjectOfType<CustomInputController>();

		if (s_instance == null)
			s_instance = new GameObject("CustomInputController").AddComponent<CustomInputController>();

		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public void SetPause(bool bPause)
	{
		m_bPause = bPause;
	}

	void Update()
	{
		if (m_bPause)
			return;

		if (Input.touchCount != 1)
			return;

		LobbySceneManager lobby = LobbySceneManager.GetClass();
		if (lobby == null || lobby.m_cam == null)
			return;

		float fX = Input.GetAxis("Mouse X");
		float fY = Input.GetAxis("Mouse Y");
		if (fX == 0.0f && fY == 0.0f)
			return;

		Vector2 v2Angle = lobby.m_cam.Angle;
		v2Angle.x += fX * m_fRotateSpeed;
		v2Angle.y -= fY * m_fRotateSpeed;
		lobby.m_cam.Angle = v2Angle;
	}
}
