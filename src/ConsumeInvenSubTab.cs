using UnityEngine;

/// <summary>
/// Base of the consumable screen's sub tabs; the screen shows the tab whose SubTabType is current
/// and hides the others.
/// </summary>
public abstract class ConsumeInvenSubTab : MonoBehaviour
{
	public abstract ConsumeItemInvenBaseController.SubTabType SubTabType { get; }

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
