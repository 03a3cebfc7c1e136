using UnityEngine;

/// <summary>
/// The shared part of the common popups. Init binds the prefab's children once (the manager calls it
/// when it makes the popup; a popup placed in a screen's prefab is initialised by that screen); Show
/// puts the popup above the others and Hide closes it.
/// </summary>
public class SystemCommonPopupBase : MonoBehaviour
{
	/// <summary>The panel depth the last shown popup took; each Show goes one above it.</summary>
	static int s_nTopDepth = 100;

	/// <summary>
	/// Binds the prefab's children (the popups' own Init); the serialized fields come set.
	/// </summary>
	public virtual void Init()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		transform.SetAsLastSibling();

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.depth = ++s_nTopDepth;
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
