using UnityEngine;

/// <summary>
/// Tweens the alpha of the panel on its object. When the tween finishes, the method named
/// callWhenFinished is called on eventReceiver by message.
/// </summary>
public class TweenPanelAlpha : UITweener
{
	public float from = 1f;
	public float to = 0f;

	public GameObject eventReceiver;
	public string callWhenFinished;

	void Awake()
	{
		SetOnFinished(OnTweenFinished);
	}

	protected override void OnUpdate(float t)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = Mathf.LerpUnclamped(from, to, t);
	}

	void OnTweenFinished()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}
