using UnityEngine;

/// <summary>
/// Base of the lobby sub screens that LobbySceneUIManager switches between by UI_TYPE. The engine's
/// Awake and Start reach subclasses through OnAwake and OnStart; Init runs once from the scene
/// manager before the first Show.
/// </summary>
public class LobbyUIControllerBase : MonoBehaviour
{
	/// <summary>
	/// The sub screen this controller stands for. Screens that are not picked by type keep NONE.
	/// </summary>
	public virtual E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.NONE; }
	}

	void Awake()
	{
		OnAwake();
	}

	void Start()
	{
		OnStart();
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{
	}

	public virtual void Init()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
